using UnityEngine;

/// <summary>
/// Destroys anything entering its trigger.
/// </summary>
public class KillScript : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Destroy(other.gameObject);
    }
    // Use this for initialization
    void Start()
    {

    }
}
