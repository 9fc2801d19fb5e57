/*
 * Holds the ice slow on one enemy. Item spawns it as a child of the enemy and gives it the enemy,
 * a life span, the unslowed speed and the damage modifier it added. Update counts the life span
 * down only once an enemy is set. At zero it restores the stored speed, takes back its own damage
 * modifier, clears the ice flag and destroys itself.
 */
using UnityEngine;

public class Ice : MonoBehaviour
{
    private float slowPercent;
    private float originalEnemySpeed;
    public float damageModifier;
    private float lifeSpan;
    private GameObject slowEnemy;

    // Use this for initialization
    void Start()
    {
        particleSystem.loop = true;
        particleSystem.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (slowEnemy)
        {
            lifeSpan -= Time.deltaTime;

            if (lifeSpan <= 0.0f)
            {
                Enemy enemy = slowEnemy.GetComponent<Enemy>();
                enemy.walkSpeed = originalEnemySpeed;
                enemy.SetDamageModifier(enemy.GetDamageModifier() - damageModifier);
                enemy.ToggleIce(false);
                Destroy(gameObject);
            }
        }
    }

    public void SetSlowPercent(float percent)
    {
        slowPercent = percent;
    }

    public void SetLifeSpan(float seconds)
    {
        if(particleSystem.isPlaying)
            particleSystem.Stop();
        lifeSpan = seconds;
        particleSystem.Play();
    }

    public void SetEnemy(GameObject enemy)
    {
        slowEnemy = enemy;
    }

    public void SetOriginalSpeed(float originalSpeed)
    {
        originalEnemySpeed = originalSpeed;
    }

    public float GetOriginalSpeed()
    {
        return originalEnemySpeed;
    }
}
