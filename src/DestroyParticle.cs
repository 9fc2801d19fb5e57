using UnityEngine;

/// <summary>
/// Removes its object once destroyTime seconds have passed since Start.
/// </summary>
public class DestroyParticle : MonoBehaviour {

    private float timer;

    public float destroyTime = 1.0f;

	// Use this for initialization
	void Start () {
        timer = 0f;
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;

        // Strictly greater, so with destroyTime 1 the object goes on the first frame after one
        // second.
        if (timer > destroyTime)
        {
            Destroy(gameObject);
        }
	}
}
