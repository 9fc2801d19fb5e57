// Stand-in for the Unity engine, written from the game scripts' calls: a perspective Camera,
// projecting from its transform, fieldOfView and the Screen size (screen origin bottom-left).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>Vertical, in degrees.</summary>
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;

		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		/// <summary>Pixels from the bottom-left; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (Math.Abs(local.z) < 1e-6f)
				return new Vector3(0f, 0f, local.z);
			float ndcX = local.x / (local.z * TanHalf * Aspect);
			float ndcY = local.y / (local.z * TanHalf);
			return new Vector3((ndcX + 1f) * 0.5f * Screen.width, (ndcY + 1f) * 0.5f * Screen.height, local.z);
		}

		/// <summary>The ray from the camera through a screen point (pixels from the bottom-left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float ndcX = position.x / Screen.width * 2f - 1f;
			float ndcY = position.y / Screen.height * 2f - 1f;
			Vector3 local = new Vector3(ndcX * TanHalf * Aspect, ndcY * TanHalf, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}
