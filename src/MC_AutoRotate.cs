using UnityEngine;

/// <summary>
/// MC_Auto rotate.
/// Resources used
/// http://unity3d.com/learn/tutorials/projects/2d-ball-game/pickup-animation?playlist=17141
/// 
/// </summary>
public class MC_AutoRotate : MonoBehaviour {
	
	public Vector3 rotation;
	
	// Update is called once per frame
	void Update () 
	{
		// The rotation is in degrees per second per axis: (0, 90, 0) gives a quarter turn each
		// second at any frame rate.
		transform.Rotate(rotation * Time.deltaTime);
	}
}
