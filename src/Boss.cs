/*
 * Runs a boss enemy as a per-frame state machine. Update refreshes animation flags, health, facing
 * and the distance to the target, then calls BossUpdate. BossUpdate ticks the cooldowns and
 * switches on the AI state: Moving picks an attack by range and cooldown, Attacking runs it, and
 * Flinched waits out a stun before returning to Moving. The teleport attack runs through the
 * Casting, Teleport and Landing states in turn. The boss shares the player, ground, shadow
 * projection, fire trail pool and kill score with GameManager.
 */
using UnityEngine;
using System;

public class Boss : MonoBehaviour
{
	#region Variables

	public int bossKillPoints;
	public float maxTimeForBonus;
	public int bossKillTimeBonus;
	/// <summary>
	/// Accumulated in Update. Die uses it for the kill time bonus, and GetTimeElapsed returns it.
	/// </summary>
	private float timeAlive;

	public enum BossType {Ice, Fire, Lightning};
	
	public BossType currentBossType;
	// Normal Variables
	public float walkSpeed;
	public int healthPoints;
	public int healthLimit;
	public int attackStrength;
	public float attackRange;
	public float attackDelay;

	// Charging Attack Variables
	public float chargeAttackRange;
	public float chargeDistance;
	public float chargeSpeed;
	public int chargeDamage;
	public float chargeKnockBackForce;
	public float chargeCoolDown;
	/// <summary>
	/// Counts up in BossAttackTimer, and canCharge turns true once it reaches chargeCoolDown. The
	/// stomp and teleport timers below work the same way with their own cooldowns.
	/// </summary>
	private float chargeTimer;

	// Stomp Attack Variables
	public float stompRange;
	public int stompDamage;
	public float stompAOERadius;
	public float stompKnockBackForce;
	public float stompCoolDown;
	private float stompTimer;

	// Teleport Attack Variables
	public float teleportRange;
	public int teleportDamage;
	public float teleportAOERadius;
	public float teleportKnockBackForce;
	public float teleportCoolDown;
	private float teleportTimer;
	/// <summary>
	/// Seconds spent in Cast. It is reset to zero when the cast hands over to Teleport.
	/// </summary>
	private float castTimer;

	public float castTime;
	public float stompAnimTime;
	public float stunTime;
	/// <summary>
	/// Seconds the boss stays hidden over the teleport spot before switching to Landing.
	/// </summary>
	public float timeInAir = 1.0f;
	private bool canCharge;
	private bool canStomp;
	private bool canTeleport;

	
	// Misc
	private GameObject target;
	private GameManager gameManager;
	private enum AIState {Idle, Moving, Attacking, Flinched}
	private AIState currentStateAI;
	public enum AttackState {Basic, Charging, Stomping, Teleport, Landing, Casting, None}
	public AttackState currentAttackState;
	/// <summary>
	/// A zero chargeTo means no charge is under way, so the next Charge call captures fresh start
	/// and target points.
	/// </summary>
	private Vector3 chargeTo;
	private Vector3 chargeFrom;
	/// <summary>
	/// Distance to the target, refreshed in Update only while a target exists. It starts at zero.
	/// </summary>
	public float deltaDistance;
	private Vector3 heading;
	private Vector3 steeringForce;
	/// <summary>
	/// Ground height taken in Start. Steer pins the boss to it while grounded.
	/// </summary>
	private float originalY = 0;
	/// <summary>
	/// Set by every attack. While it is true, the Attacking state sends the boss back to Moving,
	/// and AttackDelayTimer clears it after attackDelay seconds.
	/// </summary>
	private bool hasAttacked;
	private float attackCooldown;
	/// <summary>
	/// Shared by Stunned and Teleport. Each of them returns it to zero before the other one starts
	/// counting.
	/// </summary>
	private float myTimer;
	/// <summary>
	/// Stomp wind-up time, counted up to stompAnimTime.
	/// </summary>
	private float animTimer;
	private float fireTimer;
	/// <summary>
	/// False while the boss is airborne or teleporting. It gates the FixedUpdate velocity clamp,
	/// the fire trail and the y pinning in Steer.
	/// </summary>
	public bool isGround = true;
	private bool isFired = false;
	private bool isIced  = false;
	private bool isLightninged = false;
	private int idleState;
	private int hopState;
	private int biteState;
	private int stompState;
	private int rollState;
	private int castState;
	private int flinchState;
	private int castingState;
	
	/// <summary>
	/// Material index 2 on this renderer is the one tinted red on a hit, so the mesh needs at least
	/// three materials.
	/// </summary>
	public Renderer mesh;
	private Color originalColor;

	public GameObject thisModel;
	
	public AnimatorStateInfo baseStateInfo;
	public AnimatorStateInfo layer2;
	public Animator animator;	
	
	// particle system
	public ParticleSystem stunParticle; //particle system when enemy gets hit
	public ParticleSystem biteParticle; //particle system when attacking
	public ParticleSystem stompParticle;
	public ParticleSystem smokeParticle;
	public ParticleSystem castParticle;
	public GameObject deathParticle; //particle system when boss die
	public float velocity;

	/// <summary>
	/// isDamaged marks the 0.2 second hit flash, and flinchInvulTimer measures it. TakeDamage
	/// ignores hits while the flash lasts.
	/// </summary>
	private bool isDamaged;
	private float flinchInvulTimer;
	private bool isCasting;
	private Character targetScript;
	/// <summary>
	/// Spot captured on the first Teleport frame and held until landing.
	/// </summary>
	private Vector3 telePos;
	private bool isUnstuck;
	#endregion
	
	#region Behaviour Tree
	#endregion
	
	#region FSM
	/// <summary>
	/// Snaps the model onto the root, caches the unhit colour and animator state hashes, and looks
	/// up GameManager by tag, which must exist. It also reads the ground height and puts every
	/// effect into a stopped state.
	/// </summary>
	void Start ()
	{
		if (thisModel)
		{
			thisModel.transform.localPosition = new Vector3(0, 0, 0);
			thisModel.transform.rotation = transform.rotation;
		}
		
		if (mesh)
		{
			originalColor = mesh.materials[2].color;
		}
		
		if (!animator)
		{
			print("Animation doesn't exist");
		}
		else
		{
			idleState = Animator.StringToHash("Base Layer.Boss Idle");
			hopState = Animator.StringToHash("Base Layer.Boss Hop");
			biteState = Animator.StringToHash("Base Layer.Boss Bite");
			stompState = Animator.StringToHash("Base Layer.Boss Stomp");
			rollState = Animator.StringToHash("Base Layer.Boss Roll");
			castState = Animator.StringToHash("Base Layer.Boss Ear Cast");
			castingState = Animator.StringToHash("Base Layer.Casting");
			
			// Gives layer 1, which holds the flinch layer state, a weight of 2.
			animator.SetLayerWeight(1, 2f);
			flinchState = Animator.StringToHash("Layer2.Flinch");
		}
		
		target = null;
		
		gameManager = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();
		attackCooldown = attackDelay;
		currentStateAI = AIState.Idle;
		currentAttackState = AttackState.Basic;
		heading = new Vector3(0, 0, 0);
		steeringForce = new Vector3(0, 0, 0);
		originalY = gameManager.ground.transform.position.y;
		velocity = 0;
		// A boss spawned above the ground starts airborne until OnCollisionEnter reports ground
		// contact.
		if (transform.position.y>gameManager.ground.transform.position.y)
				{
				isGround = false;
				}
		
		// particle system start setup
		if (stompParticle)
		{
			stompParticle.Stop();
		}
		if (smokeParticle)
		{
			smokeParticle.Stop();
		}
		if (castParticle)
		{
			castParticle.Stop();
		}
		if (biteParticle)
		{
			biteParticle.gameObject.SetActive(false);
			biteParticle.Clear(true);
			biteParticle.Stop(true);
		}
		if (stunParticle)
		{
			stunParticle.gameObject.SetActive(false);	
			stunParticle.Clear(true);
			stunParticle.Stop(true);
		}
		
		if (deathParticle)
		{
			deathParticle.SetActive(false);
			deathParticle.particleSystem.Stop();
			deathParticle.particleSystem.Clear();
		}
		chargeTo = Vector3.zero;
		chargeFrom = Vector3.zero;
	}
	
	void FixedUpdate()
	{
		if (isGround)
		{
			// While grounded, any drift is stopped, so physics pushes do not slide the boss.
			if(rigidbody.velocity.magnitude >= 0.01f)
			{
				rigidbody.velocity = Vector3.zero;
			}
			
		}
	}
	
	/// <summary>
	/// Per-frame housekeeping that BossUpdate depends on. It refreshes the hit flash, animator
	/// parameters, the health clamp, the facing, heading and deltaDistance, in that order, before
	/// any decision is made.
	/// </summary>
	void Update ()
	{
		timeAlive += Time.deltaTime;
		// Forced false every Landing frame, so the boss counts as airborne until Stomp sets it
		// true again.
		if(currentAttackState == AttackState.Landing)
		{
			isGround = false;
		}
		if (isDamaged)
		{
			flinchInvulTimer += Time.deltaTime;
			if (flinchInvulTimer > 0.2f)
			{
				mesh.materials[2].color = originalColor;
				flinchInvulTimer = 0;
				isDamaged = false;
			}
		}
		// Speed scaled by 100. It is fed to the animator only while Moving, and otherwise zero is
		// sent.
		velocity = rigidbody.velocity.magnitude * 100f;
		if (thisModel)
		{
			// The model is pinned to the root every frame, so animation root motion cannot pull it
			// away.
			thisModel.transform.localPosition = new Vector3(0, 0, 0);
			thisModel.transform.rotation = transform.rotation;
		}
		
		if (animator)
		{
			baseStateInfo = animator.GetCurrentAnimatorStateInfo(0);
			layer2 = animator.GetCurrentAnimatorStateInfo(1);
			if (currentStateAI == AIState.Moving)
			{
				animator.SetFloat("Speed", velocity);
			}
			else
			{
				animator.SetFloat("Speed", 0f);
			}
			
			if (currentAttackState == AttackState.Charging)
			{
				animator.SetBool("Roll",true);
			}
			else
			{
				animator.SetBool("Roll",false);
			}  
	
			// Bite and Stomp are cleared each frame before BossUpdate runs. Bite therefore pulses
			// for a single frame, while the Stomping case sets Stomp again every frame of its
			// wind-up.
			animator.SetBool("Bite",false);
			
			animator.SetBool("Stomp",false);

		}
		
		// Clamps any heal above healthLimit.
		if (healthPoints > healthLimit)
		{
			healthPoints = healthLimit;
		}

		// Die destroys the object at the end of the frame, so BossUpdate still runs once more.
		if (healthPoints <= 0)
		{
			Die();
		}
		
		if (target) 
		{
			Debug.DrawLine(transform.position, target.transform.position, Color.red);
			// Zeroes the x and z quaternion components, which levels the boss on pitch and roll
			// before it faces the target.
			Quaternion rotation = transform.rotation;
			rotation.x = 0;
			rotation.z = 0;
			transform.rotation = rotation;
			// Facing is frozen while charging, so the charge keeps its direction, and while
			// flinched.
			if(currentAttackState != AttackState.Charging
				&& currentStateAI != AIState.Flinched)
			{
				Vector3 lookTarget = target.transform.position;
				lookTarget.y = transform.position.y;
				transform.LookAt(lookTarget);
			}

			heading = (target.transform.position - transform.position).normalized;
			deltaDistance = Vector3.Distance(transform.position, target.transform.position);
		}
		BossUpdate();
	}
	
	/// <summary>
	/// Ground contact ends airborne time except during Landing, which Stomp finishes. A charge ends
	/// on hitting a Character or a Pillar: a character takes horizontal knockback and chargeDamage,
	/// and then the boss flinches.
	/// </summary>
	void OnCollisionEnter(Collision hit)
	{
		if (hit.gameObject.tag == "Ground")
		{	
			if (currentAttackState != AttackState.Landing)
			{
				isGround = true;
			}
		}
		if (currentAttackState == AttackState.Charging)
		{
			if (hit.gameObject.tag == "Character")
			{
				Vector3 heading;
				heading = hit.transform.position - transform.position;
				heading.y = 0;
				heading.Normalize();
			
				//apply the force
				hit.rigidbody.AddForce(heading * chargeKnockBackForce);
			
				//do the damage
				Character victim = hit.gameObject.GetComponent<Character>();
				// Assumes anything tagged Character carries a Character component.
				victim.TakeDamage(chargeDamage);
			}
			if ( hit.gameObject.tag == "Character" || hit.gameObject.tag == "Pillar")
			{
				hasAttacked = true;
				// Zeroing the timer means the charge cooldown counts from the moment of impact.
				chargeTimer = 0;
				canCharge = false;
				chargeFrom = Vector3.zero;
				chargeTo = Vector3.zero;
				currentStateAI = AIState.Flinched;
				currentAttackState = AttackState.None;
			}
		}
	}
	#endregion
	
	#region Actions, Conditions and Sensors
	#region Sensors
	
	/// <summary>
	/// Locks onto the current player unless that player is dead. Otherwise the target and the state
	/// stay as they are, so an Idle boss keeps waiting. It is called every Moving frame, so it
	/// follows player changes in GameManager.
	/// </summary>
	private void ChooseTarget()
	{
		if (!gameManager.currentPlayerScript.isDead)
		{
		target = gameManager.currentPlayerObject;
		targetScript = gameManager.currentPlayerScript;
		currentStateAI = AIState.Moving;
		}
	}
	
	/// <summary>
	/// Counts down after an attack. For example, with attackDelay 3 the bite effect is hidden once
	/// the cooldown drops below 2, one second after the bite. hasAttacked clears at 0, three
	/// seconds after the bite.
	/// </summary>
	private void AttackDelayTimer()
	{
		if (hasAttacked)
		{
			attackCooldown -= Time.deltaTime;
			if (attackCooldown < (attackDelay -1f))
			{
				biteParticle.Clear(true);
				biteParticle.Stop(true);
				biteParticle.gameObject.SetActive(false);
			}
			if (attackCooldown <= 0)
			{
				hasAttacked = false;
				attackCooldown = attackDelay;
			}
		}
	}
	
	private int DoDamage()
	{
		int damage = 0;
		
		//doesn't modify attack damage, but saves for future growth (crit maybe?)
		damage = attackStrength;
		
		return damage;
	}

	/// <summary>
	/// Returns false and ignores the hit during the 0.2 second flash. Otherwise it tints the mesh,
	/// shows a damage number and subtracts the damage.
	/// </summary>
	public bool TakeDamage(int damage)
	{
		if (!isDamaged)
		{
			mesh.materials[2].color = Color.red;
			isDamaged = true;
			
			Vector3 screenPos = gameManager.mainCameraObject.camera.WorldToScreenPoint(transform.position);
			int screenXPos = (int)screenPos.x;

			int screenYPos = (int)gameManager.mainCameraObject.camera.WorldToScreenPoint(transform.position).y;
			
			if(gameManager.HudGUIScript)
			{
				//invert screenY from cartesian to screen space
				screenYPos = (int)gameManager.HudGUIScript.scrHeight - screenYPos;
				
				gameManager.HudGUIScript.setDTxt(screenXPos, screenYPos, HudGUI.dTType.dmg, damage);
			}

			healthPoints -= damage;
			return true;
		}

		return false;
		
	}
	
	/// <summary>
	/// Restores full health, the Idle state and the attack delay. The cooldown timers and the
	/// attack state are left as they are.
	/// </summary>
	public void Reset()
	{
		attackCooldown = attackDelay;
		currentStateAI = AIState.Idle;
		heading = new Vector3(0, 0, 0);
		steeringForce = new Vector3(0, 0, 0);
		healthPoints = healthLimit;
	}
	
	/// <summary>
	/// Adds the kill score, with a bonus for a fast kill, then counts the kill by boss type. The
	/// death effect is unparented so it outlives Destroy.
	/// </summary>
	private void Die()
	{
		gameManager.HudGUIScript.isKilled = true;
		
		if(timeAlive < maxTimeForBonus)
		{
			// The bonus multiplier is truncated. With maxTimeForBonus 60, a timeAlive of 25 and a
			// bossKillTimeBonus of 100, 60/25 is 2.4, which becomes 2, so 200 is added.
			gameManager.bossKillPoints += bossKillPoints + bossKillTimeBonus * (int)(maxTimeForBonus / timeAlive);
		}
		else
		{
			gameManager.bossKillPoints += bossKillPoints;
		}
		
		switch(currentBossType)
		{
		case BossType.Ice:
			gameManager.gobbleIceKill++;
			break;
		case BossType.Fire:
			gameManager.gobbleFireKill++;
			break;
		case BossType.Lightning:
			gameManager.gobbleLightningKill++;
			break;
		default:
			break;
		}
		deathParticle.SetActive(true);
		deathParticle.transform.parent = null;
		Destroy(gameObject);
	}

	/// <summary>
	/// Hits everything overlapping a sphere around the boss. Characters take damage and a
	/// horizontal push away from the boss, while objects tagged Enemy are only pushed.
	/// </summary>
	void DoAOE(float aoeRadius, int damage, float knockBackForce)
	{
		//Gets all the colliders within the aoe radius only
		Collider[] cols = Physics.OverlapSphere(transform.position, aoeRadius);
		
		//look through all the colliders to find what it is
		foreach (Collider col in cols)
		{
			Vector3 explosionDir;
			if(col.gameObject.tag == "Character")
			{
				GameObject obj = col.gameObject;
				
				if(obj != null)
				{
					Character plyr = obj.GetComponent<Character>();
					plyr.TakeDamage(damage);
					explosionDir = obj.transform.position - transform.position;
					explosionDir.y = 0;
					obj.rigidbody.AddForce(explosionDir.normalized * knockBackForce);
				}
			}
			
			//look through our enemies as well
			else if(col.gameObject.tag == "Enemy")
			{
				GameObject obj = col.gameObject;
				
				if(obj != null)
				{
					//apply knockback
					explosionDir = obj.transform.position - transform.position;
					explosionDir.y = 0;
					obj.rigidbody.AddForce(explosionDir.normalized * knockBackForce);
				}
			}
		}
	}
	#endregion
	
	#region Conditions
	/// <summary>
	/// Cooldowns always run. Each can flag stays true until the attack that uses it zeroes its own
	/// timer and flag.
	/// </summary>
	private void BossAttackTimer()
	{
		chargeTimer += Time.deltaTime;
		stompTimer += Time.deltaTime;
		teleportTimer += Time.deltaTime;
		
		if (chargeTimer >= chargeCoolDown)
		{
			canCharge = true;
		}
		
		if (stompTimer >= stompCoolDown)
		{
			canStomp = true;
		}
		
		if (teleportTimer >= teleportCoolDown)
		{
			canTeleport = true;
		}
	}
	
	#endregion
	#region Actions
	/// <summary>
	/// The first call starts the cast effect and animation. After castTime seconds it stops them
	/// and moves on to Teleport.
	/// </summary>
	private void Cast()
	{
		if(!isCasting)
		{
			castParticle.Play();
			isCasting = true;
			animator.SetBool("EarCast", true);
		}
		castTimer += Time.deltaTime;

		if(castTimer > castTime)
		{
			castParticle.Clear();
			castParticle.Stop();
			isCasting = false;
			animator.SetBool("EarCast", false);
			castTimer = 0;
			currentAttackState = AttackState.Teleport;
		}
	}
	/// <summary>
	/// Flinched state. It shows the stun effect for stunTime seconds, then returns to Moving and
	/// stops the stun, stomp and smoke effects.
	/// </summary>
	private void Stunned()
	{
		if(!stunParticle.gameObject.activeSelf)
		{
			stunParticle.gameObject.SetActive(true);
		}
		animator.SetBool("Flinch",true);
		myTimer += Time.deltaTime;
		if (myTimer > stunTime)
		{
			animator.SetBool("Flinch",false);
			myTimer = 0;
			currentStateAI = AIState.Moving;
			stunParticle.gameObject.SetActive(false);	
			stunParticle.Clear(true);
			stunParticle.Stop(true);
			stompParticle.Clear();
			stompParticle.Stop();
			smokeParticle.Clear();
			smokeParticle.Stop();
			
		}
	}
	
	/// <summary>
	/// The bite effect is deactivated and reactivated so it replays from the start. Damage lands at
	/// once, and hasAttacked sends the boss back to Moving on the next frame.
	/// </summary>
	void Bite()
	{
		if(biteParticle.gameObject.activeSelf)
		{
			biteParticle.gameObject.SetActive(false);
			biteParticle.Clear(true);
			biteParticle.Stop(true);
		}
		biteParticle.gameObject.SetActive(true);
		animator.SetBool("Bite",true);
		
		hasAttacked = true;
		//damage the victim
		Character victim = target.GetComponent<Character>();
		
		victim.TakeDamage(DoDamage());
	}
	
	/// <summary>
	/// Shared by the plain stomp and the teleport landing, with the current attack state deciding
	/// the cleanup. A landing grounds the boss, hides the shadow, resets the teleport cooldown and
	/// zeroes myTimer so the stun that follows gets its full time.
	/// </summary>
	void Stomp(float radius, int damage, float knockback)
	{
		smokeParticle.Play();
		stompParticle.Play();
		
		DoAOE(radius, damage,knockback);
		hasAttacked = true;
		if (currentAttackState == AttackState.Landing)
		{	
			isGround = true;
			gameManager.shadowProjection.particleSystem.Clear();
			gameManager.shadowProjection.particleSystem.Stop();
			gameManager.shadowProjection.SetActive(false);
			gameManager.shadowProjection.transform.position = gameManager.transform.position;
			stompParticle.Play();
			smokeParticle.Play();
			myTimer = 0;
			hasAttacked = true;
			teleportTimer = 0;
			canTeleport = false;
			currentStateAI = AIState.Flinched;
			currentAttackState = AttackState.None;
		}
		if (currentAttackState == AttackState.Stomping)
		{
			stompTimer = 0;
			canStomp = false;
			currentStateAI = AIState.Flinched;
			currentAttackState = AttackState.None;
		}
	}
	
	/// <summary>
	/// Zeroing chargeTimer every frame makes the cooldown start when the charge ends. The boss
	/// moves along its frozen forward direction until it is chargeDistance from the start point.
	/// For example, a distance of 10 at speed 20 takes about half a second.
	/// </summary>
	void Charge()
	{
		chargeTimer = 0;
		//get the position of the target on first charge
		if (chargeTo.magnitude == 0)
		{
			chargeFrom = transform.position;
			chargeTo = target.transform.position;
		}

		//charge to the position
		float posDelta = Vector3.Distance (chargeFrom, transform.position);

		//if still less than the distance to charge
		if (posDelta < chargeDistance)
		{
			transform.position += transform.forward * chargeSpeed * Time.deltaTime;
		}
		else
		{
			canCharge = false;
			hasAttacked = true;
			chargeFrom = Vector3.zero;
			chargeTo = Vector3.zero;
			currentStateAI = AIState.Flinched;
			currentAttackState = AttackState.None;
		}
	}
	
	/// <summary>
	/// Every 0.5 seconds, drops the first inactive pooled fire trail at the boss position on y 0.
	/// If all trails are active, none is placed.
	/// </summary>
	void FireTrail()
	{
		fireTimer += Time.deltaTime;
		if(fireTimer >= 0.5)
		{
			int i = 0;
			fireTimer = 0;
			for(i = 0; i < gameManager.numFire; i++)
			{
				if(!gameManager.fireTrails[i].activeSelf)
				{
					Vector3 temp = transform.position;
					temp.y = 0;

					//set the position of the fireTrail
					gameManager.fireTrails[i].transform.position = temp;

					//activate the recycled fireTrail
					gameManager.fireTrails[i].SetActive(true);

					//kill the for loop
					i = gameManager.numFire;
				}
			}
		}
	}
	
	/// <summary>
	/// On the first call the boss is still grounded, so it jumps to the target's ground spot, goes
	/// airborne and shows a shadow 0.1 above the ground. Later calls hold that spot until myTimer
	/// passes timeInAir, and then it switches to Landing.
	/// </summary>
	void Teleport()
	{
		if (isGround)
		{
			telePos = target.transform.position;
			telePos.y = 0f;
			transform.position = telePos;
			isGround = false;
			Vector3 pos = telePos;
			pos.y = gameManager.ground.transform.position.y+0.1f;
			gameManager.shadowProjection.transform.position = pos;
			gameManager.shadowProjection.SetActive(true);
			gameManager.shadowProjection.particleSystem.Play();
		}
		else
		{
			transform.position = telePos;
		}
		myTimer += Time.deltaTime;
		if (myTimer > timeInAir)
		{
			currentAttackState = AttackState.Landing;
		}
	}
	#endregion
	#endregion
	
	#region Steering Behaviours
	/// <summary>
	/// In Moving, attacks are tried in order: teleport (not for Ice), then charge, stomp and bite,
	/// and otherwise the boss steers. For example, at a distance of 4 with teleport on cooldown and
	/// a chargeAttackRange of 8, it charges.
	/// </summary>
	private void BossUpdate()
	{
		AttackDelayTimer(); 	//regardless of what's happening
		BossAttackTimer(); 		//all charges always timers
		
		if(currentBossType == BossType.Fire && isGround)
		{
			FireTrail();
		}
		
		// moving state check
		switch (currentStateAI)
		{
		case AIState.Moving:
			ChooseTarget();
			
			if (currentBossType != BossType.Ice && deltaDistance <= teleportRange && canTeleport)
			{
				currentAttackState = AttackState.Casting;
				currentStateAI = AIState.Attacking;
			}
			else if (deltaDistance <= chargeAttackRange && canCharge)
			{
				currentAttackState = AttackState.Charging;
				currentStateAI = AIState.Attacking;
			}
			else if (deltaDistance <= stompRange && canStomp)
			{
				currentAttackState = AttackState.Stomping;
				currentStateAI = AIState.Attacking;
			}
			else if (deltaDistance <= attackRange)
			{
				currentAttackState = AttackState.Basic;
				currentStateAI = AIState.Attacking;
			}
			else
				Steer ();
			
			
			break;
		// end of moving state
			
		// attack state check
		case AIState.Attacking:
			if (!hasAttacked)
			{
				switch(currentAttackState)
				{
				case AttackState.Basic:
					//attacks basic
					Bite();
					break;
				case AttackState.Charging:
					//attacks charge
					Charge();
					break;
				case AttackState.Stomping:
					//attacks stomp
					animator.SetBool("Stomp", true);
					// The stomp AOE waits stompAnimTime seconds of wind-up.
					animTimer += Time.deltaTime;
					if (animTimer > stompAnimTime)
					{
						animTimer = 0;
						Stomp(stompAOERadius,stompDamage,stompKnockBackForce);
					}
					break;
				case AttackState.Casting:
					//attacks casting
					Cast();
					break;
				case AttackState.Teleport:
					//attacks teleport
					collider.enabled = false;
					thisModel.SetActive(false);
					Teleport();
					break;
				case AttackState.Landing:
					collider.enabled = true;
					thisModel.SetActive(true);
					Stomp(teleportAOERadius,teleportDamage,teleportKnockBackForce);
					break;
				default:
					break;
				}
				
			}
			else
			{
				currentAttackState = AttackState.Basic;
				currentStateAI = AIState.Moving;
			}
			break;
			
		case AIState.Flinched:
			Stunned();
			break;
			
		case AIState.Idle:
			ChooseTarget();
			break;
		}
	}

	/// <summary>
	/// Moves by the arrive force alone. While grounded, y is pinned to the ground height.
	/// </summary>
	void Steer()
	{
		steeringForce = new Vector3(0,0,0);
		steeringForce += Arrive();

		transform.position += steeringForce * Time.deltaTime;
		if (isGround)
		{
			Vector3 newPos = transform.position;
			newPos.y = originalY;
			transform.position = newPos;
		}	
	}

	private Vector3 Arrive()
	{
		//calculate speed based on distance
		Vector3 force;
		// Inside 7 units speed scales with distance, from about walkSpeed at 7 down to zero at 0.1.
		if (deltaDistance < 7f)
		{
			// With walkSpeed 5 and a distance of 3.6, the speed is 5 × 3.5 / 7 = 2.5. Below 0.1
			// the factor turns negative, and the force points away from the target.
			float speed = walkSpeed * ((deltaDistance-0.1f) / 7f);
			force = speed * heading;
		}
		else
		{
			force = walkSpeed * heading;
		}

		return force;
	}

	/// <summary>
	/// Rotates the XZ direction a quarter turn, with (x, z) becoming (−z, x), so (1,0,0) gives
	/// (0,0,1). The y value is kept.
	/// </summary>
	private Vector3 GetPerpendicularLH(Vector3 vec)
	{
		float temp = vec.x;
		vec.x = -vec.z;
		vec.z = temp;
		
		return vec;
	}
	
	/// <summary>
	/// The opposite quarter turn, with (x, z) becoming (z, −x), so (1,0,0) gives (0,0,−1).
	/// </summary>
	private Vector3 GetPerpendicularRH(Vector3 vec)
	{
		float temp = vec.x;
		vec.x = vec.z;
		vec.z = -temp;
		
		return vec;
	}
	#endregion
	#region Setters and Getters
	
	/// <summary>
	/// These elemental status flags are only stored and returned here.
	/// </summary>
	public void ToggleFire(bool toggle)
	{
		isFired = toggle;
	}
	
	public bool GetIsFired()
	{
		return isFired;
	}
	
	public void ToggleIce(bool toggle)
	{
		isIced = toggle;
	}
	
	public bool GetIsIced()
	{
		return isIced;
	}
	
	public void ToggleLightning(bool toggle)
	{
		isLightninged = toggle;
	}
	
	public bool GetIsLightninged()
	{
		return isLightninged;
	}

	public float GetTimeElapsed()
	{
		return timeAlive;
	}
	#endregion
}
