/*
 * While a collider tagged "Enemy" stays inside this trigger, computes a steering force of length 3
 * that points away from that enemy and off to one side. Leaving clears the force, and other code
 * reads it through GetSteerForce.
 */
using UnityEngine;

public class DetectionSphere : MonoBehaviour {
    const float kWeightSeparate = 3.0f;
    private Vector3 steerForce;

	// Use this for initialization
	void Start () 
    {
        steerForce = new Vector3(0, 0, 0);
	}
	
	void FixedUpdate () 
    {
	
	}

    void OnTriggerStay(Collider obj)
    {
        if (obj.gameObject.tag == "Enemy")
        {
            Vector3 normalizedForward, targetOnTheRight, targetDirection;

            Vector3 deltaPosition = obj.transform.position - transform.position;
            normalizedForward = deltaPosition.normalized;

            targetOnTheRight = GetPerpendicular(normalizedForward);
            targetDirection = (-normalizedForward);

            // Enemy straight ahead on +z gives forward (0,0,1), side (-1,0,0) and away (0,0,-1),
            // so the force is about (-2.12, 0, -2.12).
            steerForce = (targetOnTheRight + targetDirection).normalized * kWeightSeparate;
        }
    }

    void OnTriggerExit(Collider obj)
    {
        if (obj.gameObject.tag == "Enemy")
        {
            steerForce = new Vector3(0, 0, 0);
        }
    }

    public Vector3 GetSteerForce()
    {
        return steerForce;
    }

    /// <summary>
    /// Rotates the vector 90 degrees in the XZ plane, turning (x, z) into (-z, x) and leaving y
    /// unchanged.
    /// </summary>
    private Vector3 GetPerpendicular(Vector3 vec)
    {
        float temp = vec.x;
        vec.x = -vec.z;
        vec.z = temp;

        return vec;
    }
}
