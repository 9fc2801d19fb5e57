/*
 * Burns one target over time. Once SetEnemy has given it a target, it deals damage every second,
 * on an Enemy (also calling isFire) or otherwise on a Character. When the lifespan runs out it
 * clears the target's fire flag and destroys itself. Nothing ticks until SetEnemy is called, so
 * SetLifeSpan and SetDamage should come first.
 */
using UnityEngine;

public class Burn : MonoBehaviour
{
	#region Variables
	
	private float lifeSpan;
	private float lifeReset;
	private int damage;
	GameObject burningEnemy;
	bool startBurn;
	/// <summary>
	/// One-second tick interval, restored from secondReset after each hit.
	/// </summary>
	float second = 1.0f;
	float secondReset;
	#endregion
	
	#region Behaviour Tree
	#endregion
	
	#region FSM
	
	// Use this for initialization
	void Start ()
	{
		secondReset = second;
		particleSystem.Play();
		particleSystem.loop = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (burningEnemy)
		{
			lifeSpan -= Time.deltaTime;
			
			second -= Time.deltaTime;
			
			// Damage is applied once per elapsed second, not every frame.
			if (second <= 0)
			{
				if (burningEnemy.GetComponent<Enemy>())
				{
					burningEnemy.GetComponent<Enemy>().TakeDamage(damage);
					burningEnemy.GetComponent<Enemy>().isFire();
				}
				else
				{
					burningEnemy.GetComponent<Character>().TakeDamage(damage);
				}
				second = secondReset;
			}
			if (lifeSpan <= 0)
			{
				if (burningEnemy.GetComponent<Enemy>())
				{
					burningEnemy.GetComponent<Enemy>().ToggleFire(false);
				}
				else
				{
					burningEnemy.GetComponent<Character>().ToggleFire(false);
				}
				Destroy(gameObject);
			}
		}
	}
	#endregion
	
	#region Actions, Conditions and Sensors
	#region Sensors
	#endregion
	
	#region Conditions
	#endregion
	#region Actions
	/// <summary>
	/// Stops a playing effect before playing it again, so a renewed burn restarts its particles.
	/// </summary>
	public void SetLifeSpan(float time)
	{
		if (particleSystem.isPlaying)
		{
			particleSystem.Stop();
		}
		lifeSpan = time;
		lifeReset = time;
		particleSystem.Play();
	}
	
	public void SetEnemy(GameObject enemy)
	{
		burningEnemy = enemy;
	}
	
	public void SetDamage(int amount)
	{
		damage = amount;
	}
	#endregion
	#endregion
	
	#region Steering Behaviours
	#endregion
	#region Setters and Getters
	#endregion
}
