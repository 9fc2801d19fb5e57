using UnityEngine;

/// <summary>
/// Holds lightning chain settings and drives its particle system.
/// </summary>
public class Lightning : MonoBehaviour
{
    public int numberOfEnemyJumps = 2;
    public int damage = 1;

    // Use this for initialization
    void Start()
    {
        particleSystem.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayParticles()
    {
        particleSystem.Play();
    }

    public void StopParticles()
    {
        particleSystem.Stop();
    }
}
