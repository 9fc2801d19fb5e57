// Stand-in for the Unity engine, written from the game scripts' calls: Transform, the parent
// hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPositionValue;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Quaternion localRotation
		{
			get { return localRotationValue; }
			set { localRotationValue = value.normalized; }
		}

		public Vector3 localScale
		{
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
			set { localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
			set { localRotationValue = parentTransform == null ? value.normalized : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				// A child of a prefab is part of the prefab.
				if (value != null && value.gameObject.isPrefab)
					Engine.Prefab(gameObject);
				localScaleValue = value == null ? worldScale : Divide(worldScale, value.lossyScale);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
		}

		/// <summary>Turns the forward axis to the point, with up kept towards the world up.</summary>
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-10f)
				rotation = Quaternion.LookRotation(direction);
		}

		/// <summary>Euler angles in degrees, in local space.</summary>
		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotationValue * Quaternion.Euler(eulerAngles);
		}

		/// <summary>Degrees about an axis, in local space.</summary>
		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotationValue * Quaternion.AngleAxis(angle, axis);
		}

		/// <summary>Radians about a local axis.</summary>
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			localRotation = localRotationValue * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}

		/// <summary>A direct child with the name, or null.</summary>
		public Transform FindChild(string childName)
		{
			foreach (Transform child in children)
				if (child.name == childName && !child.destroyed)
					return child;
			return null;
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
				child.parent = null;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
