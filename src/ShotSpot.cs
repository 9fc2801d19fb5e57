/*
 * Fires pooled projectiles from a spot parented under a character and tracks that character's
 * weapon juice, which Projectile reads each frame through currentJuice and isActivate. Owners
 * configure the spot through the setters (side, damage, range, speed, weapon, element, parabolic)
 * before calling Shoot. Shoot claims the first inactive object from one of the GameManager pools,
 * appends it to projectiles, places it at this transform and activates it. Bombs get a forward
 * force, and other shots get their traits and Projectile.Shoot. Update finds the parent Character
 * lazily, then copies the equipped weapon's Item juice state and drains it while activated.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShotSpot : MonoBehaviour
{
	private GameManager gameManager;
	
	private Projectile projScript;
	private ParabolicProjectile paraProjScript;
	
	//Projectile Stuffs
	private Character currentPlayer;
	/// <summary>
	/// Grows by one entry each time Shoot claims a pooled object. The object being fired is always
	/// the last entry, and a pooled object appears again each time it is reused after being
	/// deactivated.
	/// </summary>
	private List<GameObject> projectiles;
	private WeaponType currentWeaponType;
	private MagicType currentMagicType;
	private float shotAngle;
	private float shotRange;
	private float shotSpeed;
	private int attackDamage;
	private Vector3 targetPos;
	private float deltaDistance;
	private float vel;
	
	//Boolean stuffs
	private bool isFriendly;
	/// <summary>
	/// Shoot checks isFriendly before isHostile, so if both setters have been called the shot takes
	/// the friendly path.
	/// </summary>
	private bool isHostile;
	private bool isParabolic;
	private bool isAdded;
	/// <summary>
	/// Friendly shots overwrite this from the weapon type in Shoot, and hostile shots never pass it
	/// on, so SetPiercing alone does not make a shot pierce.
	/// </summary>
	private bool isPiercing;
	
	// juice depletion stuff
	public bool isDepleted = false;
	/// <summary>
	/// Set false on each frame the drain step runs, then set true again in that same frame if juice
	/// is still at or above juiceToActivate.
	/// </summary>
	public bool canActivate = false;
	public bool isActivate = false;
	private float juiceTimer = 0.0f;
	public float currentJuice = 0.0f;
	private float juiceDecrementPerSecond;
	private float juiceToActivate;
	
	void Start()
	{
		projectiles = new List<GameObject>();
		gameManager = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();
		
		currentPlayer = null;
		currentMagicType = MagicType.None; //Player does not have an element effect by default
	}

	void Update()
	{
		if (currentPlayer)
		{
			if(currentPlayer.currentWeapon)
			{
				// While a weapon is equipped, these five values are re-read from its Item at the
				// start of every frame, so any change made to them below is replaced by the Item's
				// values on the next frame.
				juiceDecrementPerSecond = currentPlayer.currentWeapon.GetComponent<Item>().juiceDecrementPerSecond;
				juiceToActivate = currentPlayer.currentWeapon.GetComponent<Item>().juiceToActivate;
				currentJuice = currentPlayer.currentWeapon.GetComponent<Item>().currentJuice;
				isActivate = currentPlayer.currentWeapon.GetComponent<Item>().isActivate;
				isDepleted = currentPlayer.currentWeapon.GetComponent<Item>().isDepleted;
			}
			
			// The timer collects deltaTime and, once it reaches 1, resets to 0 and subtracts
			// juiceDecrementPerSecond; for example currentJuice 25 with a decrement of 10 becomes
			// 15. A negative juice is checked before subtracting, so it is set to 0 and marks
			// depletion instead.
			if (isActivate && !isDepleted)
			{
				juiceTimer += Time.deltaTime;
				if(currentJuice < 0)
				{
					isDepleted = true;
					currentJuice = 0;
				}
				else if(juiceTimer >= 1) // 1 second passed
				{
					juiceTimer = 0;
					currentJuice -= juiceDecrementPerSecond;
				}
				
				canActivate = false;
			}
			// Caps juice at juiceToActivate and marks activation as available; for example
			// juiceToActivate 100 and currentJuice 120 becomes 100. This runs whether or not the
			// weapon is active.
			if(currentJuice >= juiceToActivate)
			{
				currentJuice = juiceToActivate;
				canActivate = true;
			}
		}
		else
		{
			// Nothing else runs until a Character is found on the parent, and this needs the spot
			// to have a parent transform.
			currentPlayer = transform.parent.GetComponent<Character>();
		}
	}
	
	public void Shoot() //Spawns a projectile
	{
		// isAdded stays false when every slot of the chosen pool is active, and in that case
		// nothing is placed or fired.
		isAdded = false;
		if (isParabolic) //Parabolic projectiles just use a rigid body and gravity; basically bombs
		{
			// Takes the first inactive bomb; setting i to numBombs ends the loop right after the
			// pick, and every pool search below works the same way.
			for (int i = 0; i < gameManager.numBombs; i++)
				{
					if (!gameManager.bombs[i].activeSelf)
					{
						projectiles.Add(gameManager.bombs[i]);
						paraProjScript = projectiles[projectiles.Count - 1].GetComponent<ParabolicProjectile>();
						isAdded = true;
						i = gameManager.numBombs;
					}
				}
				// Runs only when a bomb was claimed by this call. The bomb is then thrown with
				// transform.forward * deltaDistance * 50 as a force, so SetDeltaDistance sets its
				// strength: deltaDistance 4 gives 200 along the spot's forward, which SetRotation
				// tilts.
				if ((projectiles.Count > 0) && isAdded)
				{
					//Create the bomb
					projectiles[projectiles.Count - 1].transform.position = transform.position;
					projectiles[projectiles.Count - 1].transform.rotation = transform.rotation;
					
					//Set Bomb Traits (durability or state)
					if (isFriendly)
					{
						paraProjScript.SetFriendly();
					} else if (isHostile)
					{
						paraProjScript.SetHostile();
					}
					paraProjScript.SetDamage(attackDamage);
					projectiles[projectiles.Count - 1].SetActive(true);
					
					// Collisions are ignored with every object tagged Character or Enemy at the
					// moment of the throw, plus the thrower. Objects that appear later are not
					// covered by these calls.
					GameObject[] allChars = GameObject.FindGameObjectsWithTag("Character");
					GameObject[] allEnemies = GameObject.FindGameObjectsWithTag("Enemy");
					
					//Ignore other characters when colliding (avoids shooting self and intraparty crap)
					foreach (GameObject character in allChars)
					{
						if (projectiles[projectiles.Count - 1].collider && character.collider)
						{
							Physics.IgnoreCollision(projectiles[projectiles.Count - 1].collider, character.collider);
						}
					}
					
					//Also ignore collisions between enemies in case someone does wacky stuff
					foreach (GameObject enemy in allEnemies)
					{
						if (projectiles[projectiles.Count - 1].collider && enemy.collider)
						{
							Physics.IgnoreCollision(projectiles[projectiles.Count - 1].collider, enemy.collider);
						}
					}
					
					//Also ignore thrower's collisions
					Physics.IgnoreCollision(projectiles[projectiles.Count - 1].collider, transform.parent.collider);
					
					
					//Throws it where it's pointing
					projectiles[projectiles.Count - 1].rigidbody.AddForce(transform.forward * deltaDistance * 50);
				}
		}
		else if (isFriendly)
		{
			
			// The weapon type picks the pool family (1, 2 or 3) and whether the shot pierces; only
			// MagicWeapon3 pierces. Plain magic balls are used when the weapon is not activated or
			// is depleted. Otherwise the element picks the fire, ice or lightning pool, and None
			// still uses magic balls.
			switch(currentWeaponType) // spawn regular projectile to shoot
			{
				case WeaponType.MagicWeapon1:
					isPiercing = false;
					if(!isActivate || isDepleted) // Not activating and is replenishing
					{
						for (int i = 0; i < gameManager.numProjectiles; i++)
						{
							if (!gameManager.magicBalls1[i].activeSelf)
							{
								projectiles.Add(gameManager.magicBalls1[i]);
								projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
								isAdded = true;
								i = gameManager.numProjectiles;
							}
						}
					}
					else
					{
						switch(currentMagicType) // What element it is currently
						{
							case MagicType.None:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.magicBalls1[i].activeSelf)
									{
										projectiles.Add(gameManager.magicBalls1[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
							case MagicType.Fire:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.fireBalls1[i].activeSelf)
									{
										projectiles.Add(gameManager.fireBalls1[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
							case MagicType.Ice:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.iceBalls1[i].activeSelf)
									{
										projectiles.Add(gameManager.iceBalls1[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
							case MagicType.Lightning:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.lightningBalls1[i].activeSelf)
									{
										projectiles.Add(gameManager.lightningBalls1[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
						}
					}
					break;
				case WeaponType.MagicWeapon2:
					isPiercing = false;
					if(!isActivate || isDepleted) // Not activating and is replenishing
					{
						for (int i = 0; i < gameManager.numProjectiles; i++)
						{
							if (!gameManager.magicBalls2[i].activeSelf)
							{
								projectiles.Add(gameManager.magicBalls2[i]);
								projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
								isAdded = true;
								i = gameManager.numProjectiles;
							}
						}
					}
					else
					{
						switch(currentMagicType) // What element it is currently
						{
							case MagicType.None:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.magicBalls2[i].activeSelf)
									{
										projectiles.Add(gameManager.magicBalls2[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
							case MagicType.Fire:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.fireBalls2[i].activeSelf)
									{
										projectiles.Add(gameManager.fireBalls2[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
							case MagicType.Ice:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.iceBalls2[i].activeSelf)
									{
										projectiles.Add(gameManager.iceBalls2[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
							case MagicType.Lightning:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.lightningBalls2[i].activeSelf)
									{
										projectiles.Add(gameManager.lightningBalls2[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
						}
					}
					break;
				case WeaponType.MagicWeapon3:
					isPiercing = true;
					if(!isActivate || isDepleted) // Not activating and is replenishing
					{
						for (int i = 0; i < gameManager.numProjectiles; i++)
						{
							if (!gameManager.magicBalls3[i].activeSelf)
							{
								projectiles.Add(gameManager.magicBalls3[i]);
								projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
								isAdded = true;
								i = gameManager.numProjectiles;
							}
						}
					}
					else
					{
						switch(currentMagicType) // What element it is currently
						{
							case MagicType.None:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.magicBalls3[i].activeSelf)
									{
										projectiles.Add(gameManager.magicBalls3[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
							case MagicType.Fire:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.fireBalls3[i].activeSelf)
									{
										projectiles.Add(gameManager.fireBalls3[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
							case MagicType.Ice:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.iceBalls3[i].activeSelf)
									{
										projectiles.Add(gameManager.iceBalls3[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
							case MagicType.Lightning:
								for (int i = 0; i < gameManager.numProjectiles; i++)
								{
									if (!gameManager.lightningBalls3[i].activeSelf)
									{
										projectiles.Add(gameManager.lightningBalls3[i]);
										projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
										isAdded = true;
										i = gameManager.numProjectiles;
									}
								}
								break;
						}
					}
					break;		
			}
			
			// projScript keeps the script from the most recent successful claim, so it can be set
			// here even when this call claimed nothing. The launch block below still requires
			// isAdded.
			if (projScript)
			{
				projScript.SetFriendly();
				if (isPiercing)
				{
					projScript.SetPierce();
				}
			}
		} else if (isHostile)
		{
			// Hostile shooters always draw from enemyArrows, whatever the weapon or element.
			for (int i = 0; i < gameManager.numProjectiles; i++)
			{
				if (!gameManager.enemyArrows[i].activeSelf)
				{
					projectiles.Add(gameManager.enemyArrows[i]);
					projScript = projectiles[projectiles.Count - 1].GetComponent<Projectile>();
					isAdded = true;
					i = gameManager.numProjectiles;
				}
			}
			if (projScript)
			{
				projScript.SetHostile();
			}
		}
		// Position and rotation are set before projScript.Shoot, because Projectile.Shoot records
		// its start position from the transform and measures shotRange from there.
		if (!isParabolic && (projectiles.Count > 0) && isAdded)
		{
			projectiles[projectiles.Count - 1].transform.position = transform.position;
			projectiles[projectiles.Count - 1].transform.rotation = transform.rotation;
			projScript.SetDamage(attackDamage);
			projScript.SetRange(shotRange);
			projScript.SetSpeed(shotSpeed);
			projectiles[projectiles.Count - 1].SetActive(true);
			Physics.IgnoreCollision(projectiles[projectiles.Count - 1].collider, transform.parent.collider);
			projScript.Shoot();
		}
	}
	
	/// <summary>
	/// Transform.Rotate is relative, so each call tilts the spot another -45 degrees about its
	/// local x axis, and SetParabolic(false) does not undo it.
	/// </summary>
	void SetRotation() //Rotation for Parabolic Bombs only = 45 degrees
	{
		shotAngle = -45;
		transform.Rotate(Vector3.right, shotAngle);
	}
	
	public void SetFriendly()
	{
		isFriendly = true;
	}
	
	public void SetHostile()
	{
		isHostile = true;
	}
	
	public void SetDamage(int damage)
	{
		attackDamage = damage;
	}
	
	public void SetParabolic(bool parabolic)
	{
		isParabolic = parabolic;
		//Changes rotation for Parabolic
		if (isParabolic)
		{
			SetRotation();
		}
	}
	
	/// <summary>
	/// Scales only the bomb throw force in Shoot and is not used for other projectiles.
	/// </summary>
	public void SetDeltaDistance(float d)
	{
		deltaDistance = d;
	}
	
	public void SetRange(float range)
	{
		shotRange = range;
	}
	
	public void SetSpeed(float speed)
	{
		shotSpeed = speed;
	}
	
	/// <summary>
	/// Only matters for friendly shots while the weapon is activated and not depleted.
	/// </summary>
	public void SetCurrentElement(MagicType type)
	{
		currentMagicType = type;
	}
	
	/// <summary>
	/// Weapon types with no case in Shoot's switch claim nothing.
	/// </summary>
	public void SetCurrentWeapon(WeaponType type)
	{
		currentWeaponType = type;
	}
	
	public void SetPiercing()
	{
		isPiercing = true;
	}
}
