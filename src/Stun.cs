/*
 * Holds a lightning stun on an enemy. Projectile sets the enemy, the lifespan and the speed to
 * restore. Once the lifespan runs out, the enemy's walkSpeed is restored, its lightning flag is
 * cleared and this object is destroyed.
 */
using UnityEngine;

public class Stun : MonoBehaviour {

	private float originalEnemySpeed;
	private float lifeSpan;
	private GameObject stunnedEnemy;
	
	// Use this for initialization
	void Start () {
		particleSystem.loop = true;
		particleSystem.Play();
	}
	
	// Update is called once per frame
	void Update () {
		if(stunnedEnemy)
		{
			lifeSpan -= Time.deltaTime;
			if(lifeSpan <= 0)
			{
				Enemy currentEnemy = stunnedEnemy.GetComponent<Enemy>();
				currentEnemy.walkSpeed = originalEnemySpeed;
				currentEnemy.ToggleLightning(false);
				Destroy(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Renewing restarts the particle effect and replaces the remaining time rather than adding to
	/// it.
	/// </summary>
	public void SetLifeSpan(float seconds)
	{
		//renew lifespan
		if(particleSystem.isPlaying)
		{
			particleSystem.Stop();
		}
		lifeSpan = seconds;
		particleSystem.Play();
	}
	
	public void SetEnemy(GameObject enemy)
	{
		stunnedEnemy = enemy;
	}
	
	public void SetOriginalSpeed(float originalSpeed)
	{
		originalEnemySpeed = originalSpeed;
	}
}
