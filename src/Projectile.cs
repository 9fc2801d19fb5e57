using UnityEngine;

/*
 * This script handles the projectile behavior for everything from arrows to magic balls.
 */
public class Projectile : MonoBehaviour 
{
	/// <summary>
	/// Optional second particle system, cleared alongside the object's own one whenever the shot is
	/// returned to the pool.
	/// </summary>
	public ParticleSystem particle;
	
	// Element stuff
	private GameManager gameManager;
	public MagicType currentMagicType;
	
	// Lightning effect
	public GameObject lightningObjectPrefab;
	private Lightning lightningScript = null;
	
	// Burn effect
	public GameObject burnObjectPrefab;
	
	// Ice effect
	public GameObject iceObjectPrefab;
	
	// The prefabs as set, given back when the juice is up again
	private GameObject burnPrefab;
	private GameObject icePrefab;
	private GameObject lightningPrefab;
	
	// Movement and shooting stuffs
	private float shotRange;
	private int attackDamage;
	private float shotSpeed = 0.3f;
	private float deltaDistance;
	private bool isFriendly;
	private bool isHostile;
	private bool isShoot;
	private bool isPiercing;
	private Vector3 startPos;
	
	// Element effect modifier
	public float knockBackForce = 100f;
	public int effectDurationInSeconds = 5;
	public int damagePerSecondFire = 1;
	public float iceDamageModifier;
	public float iceSlowPercent = 0.1f;
	
	// juice depletion stuff
	public bool isActivate;
	
	// Use this for initialization
	void Start () 
	{
		gameManager = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();
		burnPrefab = burnObjectPrefab;
		icePrefab = iceObjectPrefab;
		lightningPrefab = lightningObjectPrefab;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Mirrored every frame from the current player's ShotSpot, so element effects apply only
		// while its power mode is on.
		isActivate = gameManager.currentPlayerScript.shotSpot.isActivate;
		
		// Clearing the prefab on this instance makes the prefab checks in ApplyElementEffect skip
		// both new and renewed effects for this element until the juice is up again.
		if(gameManager.currentPlayerScript.shotSpot.currentJuice <= 0)
		{
			// Drop the element effects once the juice runs out
			switch(currentMagicType)
			{
			case MagicType.Fire:
				burnObjectPrefab = null;
				break;
			case MagicType.Ice:
				iceObjectPrefab = null;
				break;
			case MagicType.Lightning:
				lightningObjectPrefab = null;
				break;
			}
		}
		else
		{
			burnObjectPrefab = burnPrefab;
			iceObjectPrefab = icePrefab;
			lightningObjectPrefab = lightningPrefab;
		}
		
		if (isShoot)
		{
			// Distance is measured before this frame's step, so a shot can end up to one step
			// beyond shotRange.
			deltaDistance = Vector3.Distance(startPos, transform.position);
			// Speed is scaled by 50 per second: the default 0.3 moves 15 units per second.
			transform.position += shotSpeed * transform.forward.normalized * Time.deltaTime * 50;
			if (deltaDistance >= shotRange)
			{
				isShoot = false;
				if (transform.particleSystem)
				{
					transform.particleSystem.Clear();
					
				}
				if (particle) 
				{
					particle.Clear();
					
				}
				// Deactivating returns the shot to the pool that ShotSpot searches for inactive
				// objects; it is then parked at the game manager's position.
				gameObject.SetActive(false);
				transform.position = gameManager.transform.position;
				
			}
		}
	}
	
	public void Shoot()
	{
		// The range origin is taken here, so the caller must position the shot before calling
		// Shoot.
		startPos = transform.position;
		isShoot = true;
	}
	
	/// <summary>
	/// Runs on every physics step while overlapping, so a piercing shot deals damage and applies
	/// effects on each step it stays inside an enemy.
	/// </summary>
	void OnTriggerStay(Collider hit)
	{
		// Kill the arrow when it touches the ground
		if (hit.gameObject.tag == "Pillar")
		{
			if (transform.particleSystem)
			{
				transform.particleSystem.Clear();
				
			}
			if (particle) 
			{
				particle.Clear();
				
			}
			gameObject.SetActive(false);
			transform.position = gameManager.transform.position;
		}
		if (isFriendly)
		{
			if (hit.gameObject.tag == "Enemy")
			{
				// Apply Element effects
				ApplyElementEffect(hit);
				
				if(!isPiercing)
				{
					isShoot = false;
					if (transform.particleSystem)
					{
						transform.particleSystem.Clear();
					}
					if (particle)
					{
						particle.Clear();
					}
					gameObject.SetActive(false);
					transform.position = gameManager.transform.position;
				}
			} 
			
		}
		else if (isHostile)
		{
			if (hit.gameObject.tag == "Character")
			{
				Character currentCharacter = hit.gameObject.GetComponent<Character>();
				currentCharacter.TakeDamage(attackDamage);
				if(!isPiercing)
				{
					isShoot = false;
					if (transform.particleSystem)
					{
						transform.particleSystem.Clear();
					}
					if (particle)
					{
						particle.Clear();
						
					}
					gameObject.SetActive(false);
					transform.position = gameManager.transform.position;
				}
			}
		}
		
			
	}
	
	void ApplyElementEffect(Collider hit)
	{
		// The hit enemy must have a rigidbody for the knockback.
		hit.gameObject.rigidbody.AddForce((hit.gameObject.transform.position - transform.position).normalized * knockBackForce);
		Enemy currentEnemy = hit.GetComponent<Enemy>();
		Boss boss = hit.GetComponent<Boss>();
		
		if(currentEnemy)
		{
			switch(currentMagicType) // Apply effect based on the element type of the projectile
			{
			case MagicType.Fire:
				// Apply burning damage and display animation if enemy is not already burning from the previous hit
				if(isActivate)
				{
					if(!currentEnemy.GetIsFired())
					{
						if (burnObjectPrefab)
						{
							GameObject burnObject = Instantiate(burnObjectPrefab) as GameObject;
							Burn newBurn = burnObject.GetComponent<Burn>();
							newBurn.SetDamage(damagePerSecondFire);
							newBurn.SetLifeSpan(effectDurationInSeconds);
							newBurn.SetEnemy(hit.gameObject);
							// Marking the enemy makes the next fire hit renew this effect instead
							// of adding another burn object.
							currentEnemy.ToggleFire(true);
							burnObject.transform.position = hit.gameObject.transform.position;
							// Parenting under the enemy is what lets a later hit find this Burn
							// with GetComponentInChildren.
							burnObject.transform.parent = hit.gameObject.transform;
						}
					}
					else // the enemy has been burned already so it will renew the duration
					{
						if (burnObjectPrefab)
						{
							Burn newBurn = hit.gameObject.GetComponentInChildren<Burn>();
							newBurn.SetLifeSpan(effectDurationInSeconds);
							newBurn.SetDamage(damagePerSecondFire);
						}

					}
					
				}
				break;
				
			case MagicType.Ice:
				// Apply slow effect and display animation
				// Make the new ice effect renew previously existing ice effect
				if(isActivate)
				{
					if(!currentEnemy.GetIsIced())
					{
						if (iceObjectPrefab)
						{
							GameObject iceObject = Instantiate(iceObjectPrefab) as GameObject;
							Ice newIce = iceObject.GetComponent<Ice>();
						
							newIce.SetEnemy(hit.gameObject);
							newIce.SetLifeSpan(effectDurationInSeconds);
							newIce.SetSlowPercent(iceSlowPercent);
							newIce.SetOriginalSpeed(currentEnemy.walkSpeed);
							newIce.damageModifier = iceDamageModifier;
						
							// iceSlowPercent is the share of speed kept, not removed: 0.1 turns a
							// walk speed of 4 into 0.4.
							currentEnemy.walkSpeed *= iceSlowPercent;
							currentEnemy.SetDamageModifier(currentEnemy.GetDamageModifier()+ iceDamageModifier);
							currentEnemy.ToggleIce(true);
							iceObject.transform.position = hit.gameObject.transform.position;
							iceObject.transform.parent = hit.gameObject.transform;
						}
					}
					else // the enemy has been iced again, so it will renew the current effect
					{
						if (iceObjectPrefab)
						{
							Ice newIce = hit.gameObject.GetComponentInChildren<Ice>();
							newIce.SetLifeSpan(effectDurationInSeconds);
							newIce.SetSlowPercent(iceSlowPercent);
							// The old ice modifier is taken off before the new one is added, so
							// repeated hits replace the bonus rather than stack it.
							currentEnemy.SetDamageModifier(currentEnemy.GetDamageModifier()- newIce.damageModifier);
							newIce.damageModifier = iceDamageModifier;
							currentEnemy.SetDamageModifier(currentEnemy.GetDamageModifier() + newIce.damageModifier);
							// Recomputed from the stored original speed so repeated hits don't
							// compound: 4 × 0.1 stays 0.4 instead of becoming 0.04.
							currentEnemy.walkSpeed = newIce.GetOriginalSpeed() * iceSlowPercent;
						}
					}
					
				}
				break;
				
			case MagicType.Lightning:

				// Apply stun and display animation
				// only 1 instance of stun
				if(isActivate)
				{
					if(!currentEnemy.GetIsLightninged())
					{
						if (lightningObjectPrefab)
						{
							GameObject lightningObject = Instantiate(lightningObjectPrefab) as GameObject;
							Stun newStun = lightningObject.GetComponent<Stun>();
							newStun.SetLifeSpan(effectDurationInSeconds);
							newStun.SetOriginalSpeed(currentEnemy.walkSpeed);
							newStun.SetEnemy(hit.gameObject);
							currentEnemy.ToggleLightning(true);
							// Stun restores the speed saved above when its lifespan runs out.
							currentEnemy.walkSpeed = 0;
							lightningObject.transform.position = hit.gameObject.transform.position;
							lightningObject.transform.parent = hit.gameObject.transform;
						}
					}
					else // the enemy has been lightninged again, so it will renew the current effect
					{
						if (lightningObjectPrefab)
						{
							Stun newStun = hit.gameObject.GetComponentInChildren<Stun>();
							newStun.SetLifeSpan(effectDurationInSeconds);
						}
					}
				
				}
				break;
			}
			// Base damage is dealt on every enemy hit, whether or not an element effect was
			// applied.
			currentEnemy.TakeDamage(attackDamage);
		}
		else if(boss) // if it is a boss instead
		{
			// Bosses take knockback and damage but never element effects.
			boss.TakeDamage(attackDamage);
		}
		else // neither an enemy nor a boss
		{
			Debug.Log("Hit enemy without enemy script attached");
		}
	}
	
	public void SetDamage(int damage)
	{
		attackDamage = damage;
	}
	
	public void SetFriendly()
	{
		isFriendly = true;
	}
	
	public void SetHostile()
	{
		isHostile = true;
	}
	
	public void SetRange(float range)
	{
		shotRange = range;
	}
	
	public void SetSpeed(float speed)
	{
		shotSpeed = speed;
	}
	
	public void SetPierce()
	{
		isPiercing = true;
	}
}
