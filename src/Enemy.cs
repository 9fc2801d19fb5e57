/*
 * Drives one enemy in a Unity scene through a state machine. Update clears the flinch flash, feeds
 * the Animator, pins health to healthLimit, aims at the target and then runs the per-type update.
 * Each per-type update moves currentStateAI between Idle, Moving, Attacking, Hesitating, Running
 * and Flinched, and calls Steer to move. Steer adds up the separation, arrive, hesitate and evade
 * forces. TakeDamage is called from outside and lowers healthPoints; once health reaches zero, Die
 * runs every frame until timeToDisappear passes. At that point it scores the kill, may release
 * orbs, rolls a weapon drop and destroys the object.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public enum EnemyType { Neutral = -1, MeleeGrunt, Archer, Tanky, Grenadier, IceBoss, FireBoss, LightningBoss };
	private enum AIState { Dead = -1, Idle, Moving, Attacking, Hesitating, Flinched, Running, Charging};

	/// <summary>
	/// Besides scaling the arrive force near the target, the Archer setup in Start also passes this
	/// value to shotSpot.SetSpeed.
	/// </summary>
	private const float deceleration = 0.3f; //for arrive

	public EnemyType currentEnemyType;

	public float walkSpeed;
	public float strafeSpeed;
	public float backstepSpeed;
	public float evadeDistance;
	public int attackStrength;
	public float attackRange;
	public float attackDelay;
			  
	public int healthPoints;
	public int healthLimit;

	public float hesitateDistance;
	public float hesitateTime;
	public float hesitateChance;

	public float animTimer;

	public float flinchTimer = 1.0f;

	public float chanceToDropOrb;

	private float deathTimer;
	public float timeToDisappear;

	private GameObject[] weapons;
	public GameObject AxePrefab;
	public float axeDropChance;
	public GameObject AxeFirePrefab;
	public float axeFireDropChance;
	public GameObject AxeIcePrefab;
	public float axeIceDropChance;
	public GameObject AxeLightningPrefab;
	public float axeLightningDropChance;
	public GameObject HammerPrefab;
	public float hammerDropChance;
	public GameObject HammerFirePrefab;
	public float hammerFireDropChance;
	public GameObject HammerIcePrefab;
	public float hammerIceDropChance;
	public GameObject HammerLightningPrefab;
	public float hammerLightningDropChance;
	public GameObject SwordPrefab;
	public float swordDropChance;
	public GameObject SwordFirePrefab;
	public float swordFireDropChance;
	public GameObject SwordIcePrefab;
	public float swordIceDropChance;
	public GameObject SwordLightningPrefab;
	public float swordLightningDropChance;
	public GameObject MagicWeapon1Prefab;
	public float magic1DropChance;
	public GameObject MagicWeapon1FirePrefab;
	public float magic1FireDropChance;
	public GameObject MagicWeapon1IcePrefab;
	public float magic1IceDropChance;
	public GameObject MagicWeapon1LightningPrefab;
	public float magic1LightningDropChance;
	public GameObject MagicWeapon2Prefab;
	public float magic2DropChance;
	public GameObject MagicWeapon2FirePrefab;
	public float magic2FireDropChance;
	public GameObject MagicWeapon2IcePrefab;
	public float magic2IceDropChance;
	public GameObject MagicWeapon2LightningPrefab;
	public float magic2LightningDropChance;
	public GameObject MagicWeapon3Prefab;
	public float magic3DropChance;
	public GameObject MagicWeapon3FirePrefab;
	public float magic3FireDropChance;
	public GameObject MagicWeapon3IcePrefab;
	public float magic3IceDropChance;
	public GameObject MagicWeapon3LightningPrefab;
	public float magic3LightningDropChance;

	public ParticleSystem bloodParticle;
	public int bloodEmitAmount;

	private GameObject target;

	public GameObject shotSpotObject;
	private ShotSpot shotSpot;
	private EruptOrbs orbScript;
	private GameObject droppedWeapon;
	private GameManager gameManager;
	private Character targetScript;
	
	private AIState currentStateAI = AIState.Idle;
	private bool hesitateOn;
	private bool evadeOn;
	private bool isGround = false;
	/// <summary>
	/// Distance to the target, recalculated each frame in Update. It is read by every state test,
	/// attack range check and arrive force, so it stays stale while there is no target.
	/// </summary>
	private float deltaDistance;
	/// <summary>
	/// Unit vector from this enemy to the target, also refreshed in Update; the arrive, hesitate
	/// and pursuit helpers all steer along it.
	/// </summary>
	private Vector3 heading;
	/// <summary>
	/// Last blended force from Steer; Update uses it to face the direction of travel while Running.
	/// </summary>
	private Vector3 steeringForce;
	/// <summary>
	/// Height that grounded enemies are held at: one unit above the ground object, set once in
	/// Start.
	/// </summary>
	private float originalY;
	private Vector3 chargeTo;
	private Vector3 chargeFrom;

	/// <summary>
	/// Set by an attack and cleared by AttackDelayTimer once attackDelay seconds have passed; while
	/// it is set, Attacking falls back to Moving.
	/// </summary>
	private bool hasAttacked;
	private float attackCooldown;

	/// <summary>
	/// One timer shared by the Attacking wind-up, the Hesitating duration and the Flinched
	/// duration. Every change between those states resets it to 0, and so does TakeDamage.
	/// </summary>
	private float myTimer;

	/// <summary>
	/// 0 strafes left, 1 strafes right, 2 backs straight off; Random.Range with ints excludes the
	/// upper bound, so it is always 0, 1 or 2.
	/// </summary>
	private int randomDirection;
	private float randomDirTimer;

	/// <summary>
	/// Drop chances kept in the same index order as weapons, so entry i is the chance for prefab i;
	/// both arrays hold 24 entries.
	/// </summary>
	private float[] weaponDropBuffer;

	private bool separateOn = true;

	/// <summary>
	/// Multiplies incoming damage in TakeDamage before it is truncated to int.
	/// </summary>
	private float damageModifier = 1.0f;

	//flinching
	private float flinchInvulTimer;
	/// <summary>
	/// True for 0.2 s after a hit; during that window TakeDamage ignores further hits and returns
	/// false.
	/// </summary>
	private bool isDamaged = false;
	/// <summary>
	/// Set by isFire so the next accepted hit skips the flinch animation and the Flinched state;
	/// TakeDamage clears it after that hit.
	/// </summary>
	private bool isFireDamage = false;

	private bool isFired = false;
	private bool isIced = false;
	private bool isLightninged = false;

	//enemy animations
	public GameObject thisModel;
	private int idleState = 0;
	private int runState = 0;
	private int attackState = 0;
	private int deathState = 0;
	private int flinchState;
	public Animator animator;
	public AnimatorStateInfo baseStateInfo = new AnimatorStateInfo();
	public AnimatorStateInfo layer2StateInfo = new AnimatorStateInfo();
	public float velocity;
	public Renderer mesh;
	private Color originalColor;
	
	// Use this for initialization
	void Start () {
		// The two 24-entry tables below must stay index-aligned; DropWeapon uses the index chosen
		// from the chances to pick the prefab.
		weaponDropBuffer = new float[24];
		weaponDropBuffer[0] = axeDropChance;
		weaponDropBuffer[1] = axeFireDropChance;
		weaponDropBuffer[2] = axeIceDropChance;
		weaponDropBuffer[3] = axeLightningDropChance;
		weaponDropBuffer[4] = hammerDropChance;
		weaponDropBuffer[5] = hammerFireDropChance;
		weaponDropBuffer[6] = hammerIceDropChance;
		weaponDropBuffer[7] = hammerLightningDropChance;
		weaponDropBuffer[8] = swordDropChance;
		weaponDropBuffer[9] = swordFireDropChance;
		weaponDropBuffer[10] = swordIceDropChance;
		weaponDropBuffer[11] = swordLightningDropChance;
		weaponDropBuffer[12] = magic1DropChance;
		weaponDropBuffer[13] = magic1FireDropChance;
		weaponDropBuffer[14] = magic1IceDropChance;
		weaponDropBuffer[15] = magic1LightningDropChance;
		weaponDropBuffer[16] = magic2DropChance;
		weaponDropBuffer[17] = magic2FireDropChance;
		weaponDropBuffer[18] = magic2IceDropChance;
		weaponDropBuffer[19] = magic2LightningDropChance;
		weaponDropBuffer[20] = magic3DropChance;
		weaponDropBuffer[21] = magic3FireDropChance;
		weaponDropBuffer[22] = magic3IceDropChance;
		weaponDropBuffer[23] = magic3LightningDropChance;

		weapons = new GameObject [24];
		weapons[0] = AxePrefab;
		weapons[1] = AxeFirePrefab;
		weapons[2] = AxeIcePrefab;
		weapons[3] = AxeLightningPrefab;
		weapons[4] = HammerPrefab;
		weapons[5] = HammerFirePrefab;
		weapons[6] = HammerIcePrefab;
		weapons[7] = HammerLightningPrefab;
		weapons[8] = SwordPrefab;
		weapons[9] = SwordFirePrefab;
		weapons[10] = SwordIcePrefab;
		weapons[11] = SwordLightningPrefab;
		weapons[12] = MagicWeapon1Prefab;
		weapons[13] = MagicWeapon1FirePrefab;
		weapons[14] = MagicWeapon1IcePrefab;
		weapons[15] = MagicWeapon1LightningPrefab;
		weapons[16] = MagicWeapon2Prefab;
		weapons[17] = MagicWeapon2FirePrefab;
		weapons[18] = MagicWeapon2IcePrefab;
		weapons[19] = MagicWeapon2LightningPrefab;
		weapons[20] = MagicWeapon3Prefab;
		weapons[21] = MagicWeapon3FirePrefab;
		weapons[22] = MagicWeapon3IcePrefab;
		weapons[23] = MagicWeapon3LightningPrefab;

		droppedWeapon = null;
		// The death effect stays hidden until Die enables it and detaches it.
		transform.FindChild("OnDeathEFX").gameObject.SetActive(false);	

		if(bloodParticle)
		{
			bloodParticle.Stop();
		}

		target = null;
		shotSpot = shotSpotObject.GetComponent<ShotSpot>();
		orbScript = transform.FindChild("OrbErrupter").GetComponent<EruptOrbs>();
		gameManager = GameObject.FindGameObjectWithTag("Game Manager").GetComponent <GameManager>();
		targetScript = null;
		originalColor = mesh.material.color;
		//set cooldowns to original amounts
		attackCooldown = attackDelay;
		
		currentStateAI = AIState.Idle;

		heading = new Vector3(0,0,0);
		steeringForce = new Vector3(0,0,0);

		//set random direction for hesitation steering
		randomDirection = Random.Range(0, 3);

		//wake up separate on by default
		separateOn = true;
		originalY = gameManager.ground.transform.position.y + 1.0f;
		
		//if the enemy starts above the ground, isGround stays false
		if(transform.position.y > originalY)
			isGround = false;

		//initializing charge type steering behavior
		chargeTo = Vector3.zero;
		chargeFrom = Vector3.zero;

		// Only the four fighting types get animator state hashes; Neutral keeps the default 0
		// hashes and also skips all behaviour in Update.
		switch (currentEnemyType)
		{
			case EnemyType.MeleeGrunt:
			{
				if(!animator)
					print ("Animation doesn't exist");
				else
				{
					idleState = Animator.StringToHash("Base Layer Grunt.Idle");
					runState = Animator.StringToHash("Base Layer Grunt.Run");
					attackState = Animator.StringToHash("Base Layer Grunt.Attack");
					deathState = Animator.StringToHash("Base Layer Grunt.Death");

					// Sets the weight of layer 1, the layer whose Flinch state is hashed next.
					animator.SetLayerWeight(1,2);
					flinchState = Animator.StringToHash("Grunt Layer2.Flinch");
				}
				break;
			}
			
			case EnemyType.Archer:
			{
				// Archers fire straight shots with the full damage, range and speed settings,
				// while Grenadiers below fire parabolic shots and only set damage.
				shotSpot.SetParabolic(false);
				shotSpot.SetHostile();
				shotSpot.SetDamage(attackStrength);
				shotSpot.SetRange(attackRange);
				shotSpot.SetSpeed(deceleration);
				if(!animator)
					print ("Animation doesn't exist");
				else
				{
					idleState = Animator.StringToHash("Base Layer Archer.Idle");
					runState = Animator.StringToHash("Base Layer Archer.Run");
					attackState = Animator.StringToHash("Base Layer Archer.Attack");
					deathState = Animator.StringToHash("Base Layer Archer.Death");

					animator.SetLayerWeight(1,2);
					flinchState = Animator.StringToHash("Archer Layer2.Flinch");
				}
				break;
			}

			case EnemyType.Tanky:
			{
				if(!animator)
					print ("Animation doesn't exist");
				else
				{
					idleState = Animator.StringToHash("Base Layer Tanky.Idle");
					runState = Animator.StringToHash("Base Layer Tanky.Run");
					attackState = Animator.StringToHash("Base Layer Tanky.Attack");
					deathState = Animator.StringToHash("Base Layer Tanky.Death");
	
					animator.SetLayerWeight(1,2);
					flinchState = Animator.StringToHash("Tanky Layer2.Flinch");
				}
				break;
			}
			
			case EnemyType.Grenadier:
			{
				shotSpot.SetParabolic(true);
				shotSpot.SetHostile();
				shotSpot.SetDamage(attackStrength);
				if(!animator)
					print ("Animation doesn't exist");
				else
				{
					idleState = Animator.StringToHash("Base Layer Grenadier.Idle");
					runState = Animator.StringToHash("Base Layer Grenadier.Run");
					attackState = Animator.StringToHash("Base Layer Grenadier.Attack");
					deathState = Animator.StringToHash("Base Layer Grenadier.Death");

					animator.SetLayerWeight(1,2);
					flinchState = Animator.StringToHash("Grenadier Layer2.Flinch");
				}
				break;
			}
		}
	}

	void FixedUpdate()
	{
		// Zeroes the x and z quaternion components each physics step, leaving only y and w, so the
		// body keeps to a turn about the vertical axis after collisions.
		Quaternion newRotation = transform.rotation;
		newRotation.x = 0;
		newRotation.z = 0;
		transform.rotation = newRotation;
	}
	
	// Update is called once per frame
	void Update () {
		// Speed fed to the Animator's Speed parameter, scaled by 10; for example, a rigidbody
		// moving at 0.5 units/s gives 5.
		velocity = rigidbody.velocity.magnitude * 10;

		//check for damage flinching
		if(isDamaged)
		{
			// Once more than 0.2 s has built up, the red tint is undone and the enemy can be hit
			// again.
			flinchInvulTimer += Time.deltaTime;
			if(flinchInvulTimer > 0.2f)
			{
				//reset collision box for enemyKnockbackUpdate
				collider.enabled = false;
				collider.enabled = true;
				mesh.material.color = originalColor;
				flinchInvulTimer = 0.0f;
				isDamaged = false;
			}
		}		

		if(thisModel)
			thisModel.transform.localPosition = new Vector3(0,-0.9f,0);
		if(animator)
		{
			//get current anim state and layer2 state every frame
			baseStateInfo = animator.GetCurrentAnimatorStateInfo(0);
			layer2StateInfo = animator.GetCurrentAnimatorStateInfo(1);

			//animation variables
			animator.SetInteger("Health",healthPoints);
			animator.SetFloat("Speed",velocity);
			// Attack is cleared every frame and the Attacking states set it again each frame they
			// run, so the trigger only stays true while an attack is winding up.
			animator.SetBool("Attack",false);
			// Flinch is released once the flinch layer has entered the Flinch state, so one hit
			// plays the flinch once.
			if(layer2StateInfo.nameHash == flinchState)
				animator.SetBool("Flinch",false);
		}
		
		//stops fast movement once grounded, unless flinching
		if (rigidbody.velocity.magnitude >= 3.0f && currentStateAI != AIState.Flinched && isGround)
			rigidbody.velocity = new Vector3(0,0,0);
		
		if (healthPoints > healthLimit)
			healthPoints = healthLimit;
		
		// Die is called again on every later frame while health stays at or below zero; it needs
		// those repeated calls to build up deathTimer.
		if (healthPoints <= 0)
			Die();
		if (target)
		{
			Debug.DrawLine(transform.position, target.transform.position, Color.red);

			// While Running, the enemy faces the way it is fleeing; all other live states face the
			// target, with the look point dropped to the enemy's own height so it does not tilt.
			if (currentStateAI == AIState.Running)
			{
				if (steeringForce.magnitude > 0)
					transform.rotation = Quaternion.LookRotation(steeringForce);
			}
			else if(currentStateAI != AIState.Dead)
			{
				Vector3 lookTarget = target.transform.position;
				lookTarget.y = transform.position.y;
				transform.LookAt(lookTarget);
			}
			
			heading = (target.transform.position - transform.position).normalized;
			deltaDistance = Vector3.Distance(transform.position, target.transform.position);
			
			// The separation sensor is switched off within 2 units of the target, which also makes
			// Separate return zero because FindChild does not return inactive children.
			if(deltaDistance < 2.0f)
			{
				if(transform.FindChild("DetectionSphere"))
					transform.FindChild("DetectionSphere").gameObject.SetActive(false);
			}
			else
			{
				if(transform.FindChild("DetectionSphere"))
					transform.FindChild("DetectionSphere").gameObject.SetActive(true);
			}
		}

		switch (currentEnemyType)
		{
			case EnemyType.MeleeGrunt:
			{
				MeleeGruntUpdate();
				break;
			}
			
			case EnemyType.Archer:
			{
				ArcherUpdate();
				
				break;
			}
			
			case EnemyType.Tanky:
			{
				TankyUpdate();
				break;
			}
			
			case EnemyType.Grenadier:
			{
				GrenadierUpdate();
				break;
			}
			
			case EnemyType.Neutral:
			{
				break;
			}
		}
	}

	void OnCollisionEnter(Collision hit)
	{
		if(hit.gameObject.tag == "Ground")
		{
			isGround = true;
		}
	}

	//-----BEHAVIOR FUNCTIONS (ALL ENEMY TYPES)------//

	//chooses target; if current target is dead, the enemy choose to target the other
	//player (player then AI or AI then player)
	void ChooseTarget()
	{
		float distToPlayer, distToAI;
		// Picks whichever of the two characters is nearer, falling back to the player when the AI
		// is dead or farther. For example, player 8 units away and a live AI 5 units away means
		// the AI is targeted. Because Moving calls this every frame, the target can switch
		// mid-chase.
		distToPlayer = (gameManager.currentPlayerObject.transform.position - transform.position).magnitude;
		distToAI = (gameManager.currentAIObject.transform.position - transform.position).magnitude;

		if (distToAI < distToPlayer && !gameManager.currentAIScript.isDead)
		{
			target = gameManager.currentAIObject;
			targetScript = gameManager.currentAIScript;
			currentStateAI = AIState.Moving;
		}
		else
		{
			target = gameManager.currentPlayerObject;
			targetScript = gameManager.currentPlayerScript;
			currentStateAI = AIState.Moving;
		}
	}

	//  X----delay for attack; regardless of enemy type----X
	void AttackDelayTimer()
	{
		if (hasAttacked)
		{
			// With attackDelay 1.5, an attack at time t sets hasAttacked, and it is cleared on the
			// first frame at or after t + 1.5.
			attackCooldown -= Time.deltaTime;
			if (attackCooldown <= 0.0f)
			{
				hasAttacked = false;
				attackCooldown = attackDelay;
			}
		}
	}

	//  X----damage calculator; regardless of enemy type----X
	int DoDamage()
	{
		return attackStrength;
	}

	//  X----take damage function; regardless of enemy type----X
	public bool TakeDamage(int damage)
	{
		// Every hit turns off collisions between this enemy and every other Enemy-tagged collider
		// within 30 units.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 30.0f);
		
		foreach(Collider hitCollider in hitColliders)
		{
			if(hitCollider.gameObject.tag == "Enemy" && hitCollider != collider)
			{
				Physics.IgnoreCollision(hitCollider, collider);
			}
		}

		if(!isDamaged)
		{
			//check for fire damage
			if(!isFireDamage)
			{
				animator.SetBool("Flinch",true);
				//state for flinching during endless pursuit
				currentStateAI = AIState.Flinched;
			}
			isFireDamage = false;
			bloodParticle.Emit(bloodEmitAmount);
			mesh.material.color = Color.red;

			//damage taken
			isDamaged = true;
			myTimer = 0;
			hesitateOn = false;
			evadeOn = false;
			int modifiedDamage;
			// The cast to int truncates; for example, 10 damage with a modifier of 1.25 gives
			// 12.5, which becomes 12.
			modifiedDamage = (int)(damage * damageModifier);

			healthPoints -= modifiedDamage;

			int x, y;
			Vector3 loc = gameManager.mainCameraObject.camera.WorldToScreenPoint(transform.position);

			x = (int)loc.x;
			y = (int)gameManager.mainCameraObject.camera.WorldToScreenPoint(transform.position).y;
			if(gameManager.HudGUIScript)
			{
			// WorldToScreenPoint measures y from the bottom of the screen, while the HUD measures
			// from the top, so y is flipped against the screen height.
			y = (int)gameManager.HudGUIScript.scrHeight - y;
				gameManager.HudGUIScript.setDTxt(x, y, HudGUI.dTType.dmg, modifiedDamage);
			}
			if (gameManager.GetAudioManager())
				gameManager.GetAudioManager().PlayEnemyHit();

			return true;
		}
		return false;
	}

	public void SetDamageModifier(float modifierAmount)
	{
		damageModifier = modifierAmount;
	}
	public float GetDamageModifier()
	{
		return damageModifier;
	}

	public void Reset()
	{
		attackCooldown = attackDelay;

		currentStateAI = AIState.Idle;
		
		heading = new Vector3(0,0,0);
		steeringForce = new Vector3(0,0,0);
		
		randomDirection = Random.Range(0, 3);

		healthPoints = healthLimit;
	}

	//  X----kills enemy + generates powerup drop + adds to killcount; regardless of enemy type----X
	void Die()
	{
		// Once this is set, all per-type updates do nothing and Update stops turning toward the
		// target.
		currentStateAI = AIState.Dead;
		deathTimer += Time.deltaTime;
		if (deathTimer > timeToDisappear)
		{
			// Kill points by type: grunt 100, grenadier 150, archer 200, tanky 300; Neutral scores
			// nothing.
			switch (currentEnemyType)
			{
				case EnemyType.MeleeGrunt:
				{
					gameManager.gruntKills++;
					gameManager.enemyKillPoints += 100;
					break;
				}
				
				case EnemyType.Archer:
				{
					gameManager.archerKills++;
					gameManager.enemyKillPoints += 200;
					break;
				}
				
				case EnemyType.Grenadier:
				{
					gameManager.grenadierKills++;
					gameManager.enemyKillPoints += 150;
					break;
				}
				
				case EnemyType.Tanky:
				{
					gameManager.tankyKills++;
					gameManager.enemyKillPoints += 300;
					break;
				}
			}

			if (Random.Range(0f,1f) <= chanceToDropOrb)
			{
				// The orb erupter and the death effect are detached from this object before
				// Destroy, so they outlive the enemy.
				transform.FindChild("OrbErrupter").parent = null;
				orbScript.LoadOrbs();
			}

			transform.FindChild("OnDeathEFX").gameObject.SetActive(true);
			transform.FindChild("OnDeathEFX").transform.parent = null;
			DropWeapon();

			Destroy(this.gameObject);
		}
	}

	//creates the weapon upon enemy death
	void DropWeapon()
	{
		// A single roll decides which weapons can drop at all: only entries whose chance is at
		// least rand take part. For example, with chances 0.5, 0.2 and 0.8 and rand = 0.4, only
		// the first and third qualify. If no entry qualifies, nothing drops.
		float rand = Random.Range(0f, 1f);
		float totalProbability = 0;

		//how big is the range of possible drops
		int i;
		for (i = 0; i < 24; i++)
		{
			if (rand <= weaponDropBuffer[i])
			{
				totalProbability += weaponDropBuffer[i];
			}
		}
		// Picks within the qualifying entries in proportion to their chances. Continuing the
		// example, the total is 1.3; randomChance 0.9 passes 0.5 and stops at 1.3, so the third
		// weapon drops.
		float randomChance = Random.Range(0f, totalProbability);

		float runningTotal = 0;
		for (int j = 0; j < 24; j++)
		{
			if (rand <= weaponDropBuffer[j])
			{
				runningTotal += weaponDropBuffer[j];
				
				if (randomChance <= runningTotal)
				{
					droppedWeapon = Instantiate(weapons[j], transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
					// Stops the spawned weapon from colliding with this enemy, which is destroyed
					// right after.
					Physics.IgnoreCollision(droppedWeapon.collider, collider);
					break;
				}
			}
		}
	}

	//	 X-----------MATH FUNCTIONS-----------X

	//returns a perpendicular vector of 'vec' to the LEFT
	Vector3 GetPerpendicularLH(Vector3 vec)
	{
		// Swaps x and z with a sign flip and leaves y alone; for example, (1,0,0) becomes (0,0,1).
		float temp = vec.x;
		vec.x = -vec.z;
		vec.z = temp;
		return vec;
	}
	
	//returns a perpendicular vector of 'vec' to the RIGHT
	Vector3 GetPerpendicularRH(Vector3 vec)
	{
		// The mirror of the left turn; for example, (1,0,0) becomes (0,0,-1).
		float temp = vec.x;
		vec.x = vec.z;
		vec.z = -temp;
		return vec;
	}

	//MELEE GRUNT----------------------
	void MeleeGruntUpdate()
	{
		AttackDelayTimer();

		switch (currentStateAI)
		{
			case AIState.Moving:
			{
				ChooseTarget();

				//if its in the hesitate most distance, chance to hesitate
				if (deltaDistance > hesitateDistance - 1.0f && deltaDistance < hesitateDistance + 1.0f && Random.Range(0f,1f) < hesitateChance)
				{
					currentStateAI = AIState.Hesitating;
				}
				
				//if close enough to attack, then attack, otherwise, continue pursuit
				if (deltaDistance <= attackRange)
				{
					currentStateAI = AIState.Attacking;
				}
				else
				{
					Steer ();
				}
				
				break;
			}
			case AIState.Attacking:
			{
				if (gameManager.currentAIScript.isDead)
				{
					target = gameManager.currentPlayerObject;
					targetScript = gameManager.currentPlayerScript;
				}

				// The Attack animation plays while myTimer counts up to animTimer; the blow lands
				// only when that wind-up finishes, after which hasAttacked sends the enemy back to
				// Moving on the next frame.
				if (!hasAttacked)
				{
					animator.SetBool("Attack",true);
					myTimer += Time.deltaTime;
					//delay animation by the right amount
					if(myTimer > animTimer)
					{
						myTimer = 0.0f;
						MeleeAttack();
					}
				}
				else
				{
					currentStateAI = AIState.Moving;
				}
				
				break;
			}
			
			case AIState.Hesitating:
			{
				myTimer += Time.deltaTime;
				if (myTimer >= hesitateTime)
				{
					myTimer = 0.0f;
					hesitateOn = false;
					currentStateAI = AIState.Moving;
				}
				else
				{
					// Steer only adds the strafing force while hesitateOn is true, so the flag
					// must be set before the call.
					hesitateOn = true;
					Steer();
				}
				break;
			}
			
			case AIState.Running:
			{
				// A grunt leaves Running once it is farther than evadeDistance; in the shown code
				// nothing puts a grunt into Running.
				if (deltaDistance > evadeDistance)
				{
					evadeOn = false;
					currentStateAI = AIState.Moving;
				}
				else
				{
					evadeOn = true;
					Steer();
				}
				break;
			}
			
			// TakeDamage sets this state and zeroes myTimer, so the enemy stands still for
			// flinchTimer seconds, default 1.0, before chasing again.
			case AIState.Flinched:
			{
				myTimer += Time.deltaTime;
				if (myTimer > flinchTimer)
				{
					myTimer = 0.0f;
					mesh.material.color = originalColor;
					currentStateAI = AIState.Moving;
				}
				break;
			}
			
			case AIState.Idle:
			{
				ChooseTarget();
				break;
			}
			
			case AIState.Dead:
			{
				break;
			}
		}
	}
	
	void MeleeAttack()
	{
		hasAttacked = true;
		// The range is checked again when the blow lands, so a target that moved away during the
		// wind-up takes no damage, but the attack still counts and starts the cooldown.
		if (deltaDistance <= attackRange)
		{
			targetScript.TakeDamage(DoDamage());
		}

	}

	//ARCHER -------------------

	void ArcherUpdate()
	{
		AttackDelayTimer();
		
		switch (currentStateAI)
		{
			case AIState.Moving:
			{
				ChooseTarget();
				evadeOn = false;

				if (deltaDistance > hesitateDistance - 1.0f && deltaDistance < hesitateDistance + 1.0f && Random.Range(0f,1f) <= hesitateChance)
				{
					currentStateAI = AIState.Hesitating;
				}
				
				// Evade is tested before attack, so an archer whose evadeDistance is below
				// attackRange flees inside evadeDistance and fires only between the two distances.
				if (deltaDistance <= evadeDistance)
				{
					currentStateAI = AIState.Running;
				}
				else if (deltaDistance <= attackRange)
				{

					currentStateAI = AIState.Attacking;
				}
				else
				{
					Steer ();
				}
				
				break;
			}
			
			case AIState.Attacking:
			{
				if (gameManager.currentAIScript.isDead)
				{
					target = gameManager.currentPlayerObject;
				}

				if (!hasAttacked)
				{
					myTimer += Time.deltaTime;
					//delay animation by the right amount
					if(myTimer > animTimer)
					{
						myTimer = 0.0f;
						ArcherAttack();
					}
				}
				else
				{
					currentStateAI = AIState.Moving;
				}
				
				break;
			}
			
			case AIState.Hesitating:
			{
				myTimer += Time.deltaTime;
				if (myTimer >= hesitateTime)
				{
					myTimer = 0.0f;
					hesitateOn = false;
					currentStateAI = AIState.Moving;
				}
				else
				{
					hesitateOn = true;
					Steer();
				}
				break;
			}
			
			case AIState.Running:
			{
				// Archers keep fleeing until they are outside attackRange, not evadeDistance, so
				// they stop at the edge of their firing distance.
				if (deltaDistance > attackRange)
				{
					evadeOn = false;
					currentStateAI = AIState.Moving;
				}
				else
				{
					evadeOn = true;
					Steer();
				}
				break;
			}
			
			case AIState.Flinched:
			{
				myTimer += Time.deltaTime;
				if (myTimer > flinchTimer)
				{
					myTimer = 0.0f;
					mesh.material.color = originalColor;
					currentStateAI = AIState.Moving;
				}
				break;
			}
			
			case AIState.Idle:
			{
				ChooseTarget();
				break;
			}
			
			case AIState.Dead:
			{
				break;
			}
			
		}

	}
	
	void ArcherAttack()
	{
		// Unlike the melee types, the Attack animation and the shot both fire when the wind-up
		// ends, not during it.
		animator.SetBool("Attack",true);
		hasAttacked = true;
		shotSpot.Shoot();
	}

	//TANKY ------------

	void TankyUpdate()
	{
		AttackDelayTimer();

		switch (currentStateAI)
		{
			case AIState.Moving:
			{
				ChooseTarget();

				// Tanky has no hesitate roll and no evade check, so from Moving it only ever
				// steers or attacks.
				if (deltaDistance <= attackRange)
				{
					currentStateAI = AIState.Attacking;
				}
				else
				{
					Steer ();
				}
				
				break;
			}
			
			case AIState.Attacking:
			{
				if (gameManager.currentAIScript.isDead)
				{
					target = gameManager.currentPlayerObject;
					targetScript = gameManager.currentPlayerScript;
				}

				if (!hasAttacked)
				{
					animator.SetBool("Attack",true);
					myTimer += Time.deltaTime;
					//delay animation by the right amount
					if(myTimer > animTimer)
					{
						myTimer = 0.0f;
						TankyAttack();
					}
				}
				else
				{
					currentStateAI = AIState.Moving;
				}
				
				break;
			}
			
			case AIState.Hesitating:
			{
				myTimer += Time.deltaTime;
				if (myTimer >= hesitateTime)
				{
					myTimer = 0.0f;
					hesitateOn = false;
					currentStateAI = AIState.Moving;
				}
				else
				{
					hesitateOn = true;
					Steer();
				}
				break;
			}
			
			case AIState.Running:
			{
				if (deltaDistance > evadeDistance)
				{
					evadeOn = false;
					currentStateAI = AIState.Moving;
				}
				else
				{
					evadeOn = true;
					Steer();
				}
				break;
			}
			
			case AIState.Flinched:
			{
				myTimer += Time.deltaTime;
				if (myTimer > flinchTimer)
				{
					myTimer = 0.0f;
					mesh.material.color = originalColor;
					currentStateAI = AIState.Moving;
				}
				break;
			}
			
			case AIState.Idle:
			{
				ChooseTarget();
				break;
			}
			
			case AIState.Dead:
			{
				break;
			}

		}

	}

	void TankyAttack()
	{
		hasAttacked = true;
		if (deltaDistance <= attackRange)
		{
			targetScript.TakeDamage(DoDamage());
		}
	}

	//GRENADIER -------------

	void GrenadierUpdate()
	{
		AttackDelayTimer();
		
		switch (currentStateAI)
		{
			case AIState.Moving:
			{
				ChooseTarget();
				evadeOn = false;
				
				if (deltaDistance > hesitateDistance - 1.0f && deltaDistance < hesitateDistance + 1.0f && Random.Range(0f,1f) <= hesitateChance)
				{
					currentStateAI = AIState.Hesitating;
				}
				
				// Grenadiers use the same flee-then-attack order as archers: they flee inside
				// evadeDistance and attack between that and attackRange.
				if (deltaDistance <= evadeDistance)
				{
					currentStateAI = AIState.Running;
				}
				else if (deltaDistance <= attackRange)
				{
					
					currentStateAI = AIState.Attacking;
				}
				else
				{
					Steer ();
				}
				
				break;
			}
			
			case AIState.Attacking:
			{
				if (gameManager.currentAIScript.isDead)
				{
					target = gameManager.currentPlayerObject;
				}

				if (!hasAttacked)
				{
					myTimer += Time.deltaTime;
					if (myTimer > animTimer)
					{
						myTimer = 0.0f;
						GrenadierAttack();
					}
				}
				else
				{
					currentStateAI = AIState.Moving;
				}
				
				break;
			}
			
			case AIState.Hesitating:
			{
				myTimer += Time.deltaTime;
				if (myTimer >= hesitateTime)
				{
					myTimer = 0.0f;
					hesitateOn = false;
					currentStateAI = AIState.Moving;
				}
				else
				{
					hesitateOn = true;
					Steer();
				}
				break;
			}
			
			case AIState.Running:
			{
				if (deltaDistance > attackRange)
				{
					evadeOn = false;
					currentStateAI = AIState.Moving;
				}
				else
				{
					evadeOn = true;
					Steer();
				}
				break;
			}
			
			case AIState.Flinched:
			{
				myTimer += Time.deltaTime;
				if (myTimer > flinchTimer)
				{
					myTimer = 0.0f;
					mesh.material.color = originalColor;
					currentStateAI = AIState.Moving;
				}
				break;
			}
			
			case AIState.Idle:
			{
				ChooseTarget();
				break;
			}

			case AIState.Dead:
			{
				break;
			}
		}

	}

	void GrenadierAttack()
	{
		animator.SetBool("Attack",true);
		hasAttacked = true;
		// Passes the current distance to the shot spot before firing, so the parabolic throw is
		// set up for how far away the target is.
		shotSpot.SetDeltaDistance(deltaDistance);
		shotSpot.Shoot();
	}
	//-----STEERING BEHAVIOR-----//

	//blends steering behaviors, modifies rotation, modifies position accordingly
	void Steer()
	{
		// This local shadows the field of the same name; it is written back to the field after the
		// forces are summed.
		Vector3 steeringForce = new Vector3(0,0,0);

		if (separateOn)
		{
			steeringForce += Separate();
		}

		steeringForce += Arrive();

		if (hesitateOn)
		{
			randomDirTimer += Time.deltaTime;
			steeringForce += Hesitate();
			//set a new random direction at random intervals
			if (randomDirTimer > Random.Range(0.1f, hesitateTime))
			{
				randomDirection = Random.Range(0, 3);
				randomDirTimer = 0.0f;
			}
		}

		if (evadeOn)
		{
			steeringForce += Evade();
		}

		this.steeringForce = steeringForce;

		//changing the enemy's position based on the steeringForce vector IN THE UPDATE FUNCTION
		transform.position += this.steeringForce * Time.deltaTime;

		// Once the enemy has touched the Ground, its height is pinned to originalY after every
		// move, so steering never lifts or sinks it.
		if (isGround)
		{
			Vector3 newPos = transform.position;
			newPos.y = originalY;
			transform.position = newPos;
		}
		
	}

	//arrive steering behavior
	Vector3 Arrive()
	{
		Vector3 force;
		// Within 3 units, speed scales with the distance left. For example, with walkSpeed 4 at 2
		// units away, 4 × (1.9 × 0.3) ≈ 2.28; at 0.1 units the force is zero. Beyond 3 units it is
		// a flat walkSpeed toward the target.
		if (deltaDistance < 3.0f)
		{
			float speed = walkSpeed * ((deltaDistance - 0.1f) * deceleration);
			force = speed * heading;
		}
		else
		{
			force = walkSpeed * heading;
		}
		
		return force;
	}

	//evade steering behavior
	Vector3 Evade()
	{
		Vector3 desired = (transform.position - target.transform.position).normalized;
		// Points straight away from the target at twice walkSpeed, so when it is added to a
		// full-speed Arrive toward the target, the net force is walkSpeed away.
		desired = (desired * walkSpeed) + (desired * walkSpeed);
		
		return desired;
	}
	
	//hesitate steering behavior (random strafing)
	Vector3 Hesitate()
	{
		Vector3 strafeLeft = GetPerpendicularLH(heading);
		Vector3 strafeRight = GetPerpendicularRH(heading);
		Vector3 backstep = -heading;
		
		//chooses of the strafe directions to add to the backstep now
		switch (randomDirection)
		{
		// The backstep times walkSpeed cancels a full-speed Arrive, so beyond 3 units cases 0 and
		// 1 leave a sideways strafe and case 2 leaves a retreat at backstepSpeed.
		case 0:
			return (strafeLeft * strafeSpeed) + (backstep * walkSpeed);
		case 1:
			return (strafeRight * strafeSpeed) + (backstep * walkSpeed);
		case 2:
			return (backstep * backstepSpeed) + (backstep * walkSpeed);
		}
		return new Vector3(0,0,0);
	}

	//seperate steering behavior
	Vector3 Separate()
	{
		if(transform.FindChild("DetectionSphere"))
			return transform.FindChild("DetectionSphere").GetComponent<DetectionSphere>().GetSteerForce();
		else
			return Vector3.zero;
	}

	//pursuit steering behavior
	Vector3 Pursuit()
	{
		// Dot of two unit vectors, so -1 means the target faces straight at this enemy; below
		// -0.95 is within about 18 degrees of that.
		float angle = (Vector3.Dot(heading, target.transform.forward));
		
		if ((Vector3.Dot(target.transform.forward, heading) > 0) && (angle < -0.95)) //acos(0.95) = 18 degs
		{
			return new Vector3(0,0,0);
		}
		
		
		return new Vector3(0,0,0);
	}

	//---SPELL BEHAVIOR---//
	public void ToggleFire(bool toggle)		{isFired = toggle;}
	/// <summary>
	/// These flags are only stored and read back here; the shown code never reads them itself.
	/// </summary>
	public bool GetIsFired()				{return isFired;}

	public void ToggleIce(bool toggle)		{isIced = toggle;}
	public bool GetIsIced()					{return isIced;}

	public void ToggleLightning(bool toggle){isLightninged = toggle;}
	public bool GetIsLightninged()			{return isLightninged;}

	/// <summary>
	/// Marks the next accepted hit as fire damage, so it deals damage and blood without making the
	/// enemy flinch.
	/// </summary>
	public void isFire()					{isFireDamage = true;}
	//--------------------------------------//
}
