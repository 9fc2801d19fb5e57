// The Character Class. Handles all player movement and stats.

using UnityEngine;
using System;

/// <summary>
/// States of the AI side of a character. Start puts every AI-controlled character in FollowPlayer.
/// ControlAIStates switches to InCombat when the detection script reports enemies. TakeDamage
/// switches to Flee once enough damage has built up. None only logs a message each frame and does
/// nothing else.
/// </summary>
public enum AIStates { None, FollowPlayer, InCombat, Flee };
/// <summary>
/// Selects the attack path in Attack and AttackTarget: Melee goes through MeleeAttack, Range
/// through RangeAttack. It also picks the material tinted on flinch (index 1 for Melee, 2
/// otherwise) and the reach CombatAI uses. With None, Attack only logs that no class is set.
/// </summary>
public enum PlayerClass { None, Melee, Range };
/// <summary>
/// One component serves both sides. Player reads keyboard and mouse in FixedUpdate. AI runs the
/// AIStates machine through ControlAIStates. The value also changes damage: AI output is scaled by
/// doDamageAIModifier and AI intake by damageModifierAI, while Player values pass through unscaled.
/// </summary>
public enum PlayerOrAI { Player, AI };

/// <summary>
/// Unity calls Start once, then Update and FixedUpdate every frame or physics step. Update runs
/// GamePlayUpdate only in the Play state and only while alive. That method handles health clamping,
/// death, speed and strafe flags. FixedUpdate reads the animator layers, tints on flinch, cools the
/// ranged weapon and runs input or AI facing. Animator booleans serve as one-shot triggers: one
/// method sets them, and another clears them once the matching state is entered.
/// </summary>
public class Character : MonoBehaviour
{
    public float projectileRange = 15f;				// The range for projectiles flying through the battlefield

    // Character Animation states
    int idleState;
    /// <summary>
    /// Hashes of "Base Layer.&lt;name&gt;" state paths, filled in Start and compared with
    /// AnimatorStateInfo.nameHash. If Start finds no Animator, they all stay zero.
    /// </summary>
    int runState;
    int runBackState;
    int strafeLeftState;
    int strafeRightState;
    int deadState;

    // Behavior States
    public string				stateString			=	AIStates.None.ToString();
    /// <summary>
    /// Start sets this to FollowPlayer only for AI characters. For a Player character, it keeps
    /// whatever the inspector holds.
    /// </summary>
    public AIStates				currentStateAI		=	AIStates.None;
    
    // Melee Attack States
    int _Sword0State;
    /// <summary>
    /// Layer-1 attack state hashes that drive the melee combo. MeleeAttack reads the current state
    /// and requests the next step. The chains are Nothing, Sword0, Sword1, Sword2 for swords, and
    /// Nothing through Hammer3 or Axe3 for the other two weapons.
    /// </summary>
    int _Sword1State;
    int _Sword2State;
    int _Hammer0State;
    int _Hammer1State;
    int _Hammer2State;
    int _Hammer3State;
    int _Axe0State;
    int _Axe1State;
    int _Axe2State;
    int _Axe3State;

    // Ranged Attack States
    int _Cast;

    // Canceling Attack State
    int _NothingState;
    /// <summary>
    /// Hash of Layer3.Flinch. It is only computed when the animator has more than one layer, so
    /// otherwise it stays zero. While layer 2 is in this state, FixedUpdate skips all input and AI
    /// logic and tints the mesh red.
    /// </summary>
    int _FlinchState;

    // Ranged Magic State Check (for particle effects)
	bool isFired;
	/// <summary>
	/// Plain flags, set and read only through the Toggle and Get pairs at the end of the class.
	/// </summary>
	bool isIced;
	bool isLightninged;


    // CharacterClasses
    public PlayerClass  currentCharacterClass   =   PlayerClass.None;

    // Player or AI control
    public PlayerOrAI togglePlayerAI;

    // The player we follow
    private GameObject player;


    // Attack
    private float fixeProjectileRotation		= -1.57f;
    /// <summary>
    /// Written at the end of RotateTo and read at its start on the next call. The aim offset
    /// therefore always uses the previous frame's direction.
    /// </summary>
    private float aimDotX;
    /// <summary>
    /// Output of RotateTo, recomputed on every call in which the mouse ray hits the ground. Any
    /// value set from outside is overwritten.
    /// </summary>
    public float perspectiveOffset;
    /// <summary>
    /// Scales aimDotX into perspectiveOffset. With 0, the target point is never shifted.
    /// </summary>
    public float aimAdjustVariable;
    public int attackStrength = 1;

    // Moving

    public float moveSpeed = 10f;
    public float maxSpeed  = 11f;
    /// <summary>
    /// Applied to x and z velocity on every physics step with no key held. With 0.9 and a speed of
    /// 10, the speed falls to 9, then 8.1, then 7.29, and the vertical speed is left alone.
    /// </summary>
    public float slowDownPercent = 0.9f;

    // Shot Spot
    public ShotSpot shotSpot;

    // Ranged Player Presets

    public float rangeRangeA			= 0.5f;
    public float rangeRangeB			= 0.5f;
    public float rangeRangeC			= 0.5f;

    public float rangeSpeedA			= 0.3f;
    public float rangeSpeedB			= 0.3f;
    public float rangeSpeedC			= 0.3f;

    public int rangeAttackStrengthA		= 1;
    public int rangeAttackStrengthB		= 1;
    public int rangeAttackStrengthC		= 1;

    public float rangeAttackBufferA		= 0.5f;
    public float rangeAttackBufferB		= 0.5f;
    public float rangeAttackBufferC		= 0.5f;

    /// <summary>
    /// Heat level at which FixedUpdate applies the overheat penalty. With the defaults (limit 10, 1
    /// heat per shot, decay 1 per second, penalty 5), rapid shots that push heat from 9.5 to 10.5
    /// add 5 seconds to the attack buffer and reset heat to 0.
    /// </summary>
    public float rangeAttackOverHeatLimitA	= 10.0f;
    public float rangeAttackOverHeatLimitB	= 10.0f;
    public float rangeAttackOverHeatLimitC	= 10.0f;

    /// <summary>
    /// Seconds added to currentRangeAttackBuffer when heat reaches the limit. No shot fires until
    /// the buffer drops back to zero or below.
    /// </summary>
    public float rangeOverHeatPenaltyA	= 5.0f;
    public float rangeOverHeatPenaltyB	= 5.0f;
    public float rangeOverHeatPenaltyC	= 5.0f;

    /// <summary>
    /// Heat added by RangeAttack per shot. It is added for normal shots and for shots from an
    /// activated but depleted weapon, and not for shots from an activated weapon that still has
    /// charge.
    /// </summary>
    public float rangeAttackHeatPerAttackA= 1.0f;
    public float rangeAttackHeatPerAttackB= 1.0f;
    public float rangeAttackHeatPerAttackC= 1.0f;

    /// <summary>
    /// Heat removed per second in FixedUpdate while heat is above zero.
    /// </summary>
    public float rangeHeatDecrementA	= 1.0f;
    public float rangeHeatDecrementB	= 1.0f;
    public float rangeHeatDecrementC	= 1.0f;


    // Ranged Player Current Presets
    public bool isOverheat;

    /// <summary>
    /// Set by SwitchRangePreset and pushed to the ShotSpot. It is also the in-range distance for a
    /// ranged AI in CombatAI, and the stopping distance in MoveToTarget for both classes.
    /// </summary>
    public float currentRangeRange;
    public float currentRangeSpeed;
    public int currentRangeAttackStrength;
    /// <summary>
    /// Cooldown timer in seconds. FixedUpdate counts it down, and RangeAttack and Attack only fire
    /// once it is zero or below. A shot resets it to currentRangeAttackBufferSet.
    /// </summary>
    public float currentRangeAttackBuffer;
    /// <summary>
    /// Reload value for the cooldown. Start copies it from the inspector value of
    /// currentRangeAttackBuffer, and SwitchRangePreset replaces it with the preset's buffer.
    /// </summary>
    private float currentRangeAttackBufferSet;
    public float currentRangeAttackOverHeatLimit;
    public float currentRangeOverHeatPenalty;
    /// <summary>
    /// Derived from the weapon's effect in SwitchRangePreset and handed to the ShotSpot as its
    /// element.
    /// </summary>
    public MagicType currentMagicType;

    /// <summary>
    /// Current heat gain and decay, copied from the active preset. They start at 1 until
    /// SwitchRangePreset runs.
    /// </summary>
    public float currentRangeAttackHeatPerAttack = 1.0f;
    public float currentRangeAttackHeatDecrement = 1.0f;
    /// <summary>
    /// Accumulated heat. It rises with shots and decays over time. Because the decay is not
    /// clamped, it can end slightly below zero, and then it stays there until the next shot.
    /// </summary>
    public float				rangeAttackHeat;

    // AI Vars
    public float arriveDistanceAI		=	10.0f;
    public float idleDistanceAI			=	1.5f;
    /// <summary>
    /// Desired horizontal speed for AI steering. FollowPlayerAI, MoveToTarget and FleeAI set
    /// velocity straight to this magnitude in the target direction.
    /// </summary>
    public float moveSpeedAI			=	0.3f;
    public float rotateSpeedAI			=	0.3f;

    private Quaternion			targetRotateAI;

    public float radiusAwayFromPlayerAI	=	5.0f;
    /// <summary>
    /// FollowPlayerAI steers toward the player only while farther away than this. Inside it, the AI
    /// brakes instead.
    /// </summary>
    public float closeToPlayerDistanceAI=	3.0f;
    /// <summary>
    /// Melee reach for the AI in CombatAI. Against a target with a Boss component, that target's
    /// SphereCollider radius is added.
    /// </summary>
    public float attackDistanceAI		=	1.0f;

    /// <summary>
    /// Multiplies incoming damage for AI characters, truncated to int. For example, damage 3 with a
    /// modifier of 1.5 removes 4 health.
    /// </summary>
    public float damageModifierAI		=	1.0f;
    /// <summary>
    /// Steering only changes velocity while the absolute current speed is below this value.
    /// </summary>
    public float maxSpeedAI				=	15.0f;

    /// <summary>
    /// Multiplies weapon damage in DoDamage for AI characters, truncated to int. For example,
    /// weapon damage 5 gives 2.
    /// </summary>
    public float doDamageAIModifier		= 0.5f;

    /// <summary>
    /// Once accumulateDamageAI reaches this total, TakeDamage resets the total and switches the AI
    /// to Flee.
    /// </summary>
    public float damageThresholdAI		= 75f;
    /// <summary>
    /// Sum of the raw, unscaled damage values received by an AI character since the last flee.
    /// </summary>
    private float accumulateDamageAI	= 0.0f;
    /// <summary>
    /// Countdown in seconds while fleeing. FleeAI restores it from fleeTimeReset when the flee ends
    /// or is cut short.
    /// </summary>
    public float fleeTimeAI				= 30f;
    /// <summary>
    /// Direction set by CalculateFleeAI. FleeAI moves along it and FixedUpdate faces along it, and
    /// both ignore its y part.
    /// </summary>
    public Vector3 fleeDirection		= Vector3.zero;

    /// <summary>
    /// Copy of the inspector flee time taken in Start, used to refill fleeTimeAI.
    /// </summary>
    private float fleeTimeReset			= 0f;


    /// <summary>
    /// Enemy picked by the AI itself from EnemyDetection.GetClosestEnemy in CombatAI.
    /// </summary>
    public GameObject currentAITarget;
    /// <summary>
    /// Enemy assigned by the human player's right click through SelectAITarget. CombatAI and the
    /// InCombat facing prefer it over currentAITarget, and while it is set FleeAI aborts the flee.
    /// </summary>
    public GameObject currentPlayerTarget;

    // Ranged Shots
    public GameObject projectile;

    // Health
    public int healthLimit = 10;

    /// <summary>
    /// Start sets this to healthLimit. GamePlayUpdate clamps it to the range 0 to healthLimit and
    /// copies it to the animator's HitPoints parameter every frame.
    /// </summary>
    public int healthPoints; // The persons health points

    /// <summary>
    /// Set true in GamePlayUpdate or TakeDamage when health reaches zero. No method of this class
    /// sets it back to false.
    /// </summary>
    public bool isDead; // Am I dead?

    // Animators
    public Animator animator;

    // GameObject references
    public GameObject currentWeapon;

    /// <summary>
    /// Found by the "Game Manager" tag in Start. Update, FixedUpdate and most methods read its
    /// state and HUD, so Start must run first.
    /// </summary>
    private GameManager gameManager; // GameManager object
  
    // Equip vars

    private GameObject
        cloneWeapon;

    private GameObject
        rotateWeapon;

    /// <summary>
    /// Rotation target for cloneWeapon in the AI branch of FixedUpdate. The weapon keeps spinning
    /// until its local rotation matches this.
    /// </summary>
    private Quaternion
        newRotateWeaponBy;

    public float
        rotateWeaponSpeed = -15f;

    private float
        gotNewEquipBuffer = .5f;

    /// <summary>
    /// Counts down by Time.deltaTime in GamePlayUpdate for a Player character while the value is at
    /// least zero.
    /// </summary>
    private float
        gotNewEquip;

    // Attacking
    public float rayCastYIncrease		= 5f;

    public float attackMoveForwardForce = 500f;

	public 	bool	
		meleeHeld,
		rangedHeld;

    // Holding the mouse button attacks continuously
    public bool holdMouseButton;

    // Attack States

    public bool
        isAttacking;

    // Item State
    public bool isOnItem;

    /// <summary>
    /// Found among the children in Start. It is given this game object and the first child tagged
    /// "Weapon Position".
    /// </summary>
    public CurrentEquip currentEquipScript;

    public bool activatePower;

    // Drop From the Sky
    public static bool dropFromSky = false;

    // Our current player's speed value
    public float currentSpeed;

    // Facing compared to movement direction
    public float dotProduct;

    // The State of the current layer our player is in
    public	AnimatorStateInfo 
		baseStateInfo		=	new AnimatorStateInfo();

    /// <summary>
    /// Refreshed from animator layer 1 only when the animator has more than one layer. Otherwise it
    /// keeps its zeroed default, with a nameHash of 0.
    /// </summary>
    public AnimatorStateInfo 
		layer2StateInfo		=	new AnimatorStateInfo();

    /// <summary>
    /// Refreshed from animator layer 2 only when the animator has more than two layers. The flinch
    /// checks compare against this value.
    /// </summary>
    public AnimatorStateInfo 
		layer3StateInfo		=	new AnimatorStateInfo();

    // Our Combo system, yo.
    private ComboSystem comboSystem;

    // Character Model & Transform
    public GameObject	characterModel;

    // Detection Range
    public GameObject	detectionRange;
    /// <summary>
    /// EnemyDetection on the same object. Its areEnemiesInRange flag moves the AI between
    /// FollowPlayer and InCombat, and its radius sizes the flee search.
    /// </summary>
    private EnemyDetection detectionRangeScript;

    public Renderer mesh;
    /// <summary>
    /// Colour captured in Start from the material that flinch tints red. FixedUpdate restores it on
    /// every step that is not a flinch.
    /// </summary>
    private Color originalColor;

    private float rangeAttackBufferSetA;
    private float rangeAttackBufferSetB;
    private float rangeAttackBufferSetC;

    /// <summary>
    /// Particle effect that FixedUpdate plays while the weapon is activated and charged, and stops
    /// when the weapon is both deactivated and depleted.
    /// </summary>
    public GameObject juiceUpParticleObject;


    private void Start()
    {

        // Start depends on a tagged GameManager. Without one, the GetComponent call fails and the
        // rest of Start does not run.
        gameManager			=	GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();

        comboSystem			=	GetComponent<ComboSystem>();

        // Stopped at start so it only plays once FixedUpdate sees an activated weapon.
        if (juiceUpParticleObject)
            juiceUpParticleObject.particleSystem.Stop();

        // Characters begin unarmed. A weapon arrives later through SetCurrentWeapon.
        currentWeapon		=	null;
        cloneWeapon			=	null;
        
        // Fresh characters start at full health. The flee time is remembered here so FleeAI can
        // refill it.
        healthPoints		=	healthLimit;
        fleeTimeReset		=	fleeTimeAI;

        // Not on item
		isOnItem			=	false;

        // Takes the inspector buffer as the reload value until SwitchRangePreset supplies a
        // preset.
        currentRangeAttackBufferSet	=	currentRangeAttackBuffer;
        currentSpeed		=	rigidbody.velocity.magnitude;

        // Create animation connection
        animator = GetComponentInChildren<Animator>();
        // Without an Animator, only the log runs and every state hash stays zero.
        if (animator == null)
        {
            Debug.Log("Animation doesn't exist");
        }
        else
        {
            idleState = Animator.StringToHash("Base Layer.Idle");
            runState = Animator.StringToHash("Base Layer.Run");
            runBackState = Animator.StringToHash("Base Layer.WalkBack");
            strafeLeftState = Animator.StringToHash("Base Layer.Strafe Left");
            strafeRightState = Animator.StringToHash("Base Layer.Strafe Right");
            deadState = Animator.StringToHash("Base Layer.Dead");

            // Seeds the animator's HitPoints parameter. GamePlayUpdate keeps it in step from then
            // on.
            animator.SetInteger("HitPoints", healthPoints);


            // Animator layer 1 uses "Layer2" in its state paths and layer 2 uses "Layer3". These
            // strings must match the controller exactly, or the nameHash comparisons never
            // succeed.
            if (animator.layerCount > 0)
            {
                animator.SetLayerWeight(1, 2f);

                _NothingState = Animator.StringToHash("Layer2.Nothing");
                _Sword0State = Animator.StringToHash("Layer2.Sword0");
                _Sword1State = Animator.StringToHash("Layer2.Sword1");
                _Sword2State = Animator.StringToHash("Layer2.Sword2");
                _Hammer0State = Animator.StringToHash("Layer2.Hammer0");
                _Hammer1State = Animator.StringToHash("Layer2.Hammer1");
                _Hammer2State = Animator.StringToHash("Layer2.Hammer2");
                _Hammer3State = Animator.StringToHash("Layer2.Hammer3");
                _Axe0State = Animator.StringToHash("Layer2.Axe0");
                _Axe1State = Animator.StringToHash("Layer2.Axe1");
                _Axe2State = Animator.StringToHash("Layer2.Axe2");
                _Axe3State = Animator.StringToHash("Layer2.Axe3");
                _Cast = Animator.StringToHash("Layer2.Cast");

            }
            if (animator.layerCount > 1)
            {
                animator.SetLayerWeight(2, 3f);

                _FlinchState = Animator.StringToHash("Layer3.Flinch");

            }
			

        }

        // Shot Spot Set
        shotSpot = transform.FindChild("ShotSpot").GetComponent<ShotSpot>();
        // The ShotSpot child must exist. It is configured as non-parabolic and friendly, using the
        // current* values as they stand at Start, which are the inspector values until
        // SwitchRangePreset overrides them.
        shotSpot.SetParabolic(false);
        shotSpot.SetFriendly();
        shotSpot.SetDamage(currentRangeAttackStrength);
        shotSpot.SetRange(currentRangeRange);
        shotSpot.SetSpeed(currentRangeSpeed);

        // Current Equip
        currentEquipScript = GetComponentInChildren<CurrentEquip>();
        // The equip script learns its owner before the weapon position is looked up.
        currentEquipScript.SetCurrentCharacter(this.gameObject);
        // Get all child transforms
        Transform[] allChildTransforms = this.gameObject.GetComponentsInChildren<Transform>();

        // GetComponentsInChildren includes this object itself. The loop stops at the first match,
        // so only one tagged transform is used.
        foreach (Transform child in allChildTransforms)
        {
            if (child.tag == "Weapon Position")
            {
                currentEquipScript.SetWeaponPosition(child.gameObject);
                break;
            }
        }

        detectionRangeScript = gameObject.GetComponent<EnemyDetection>();
        // Only AI characters are pushed into the state machine here.
        if (togglePlayerAI == PlayerOrAI.AI)
        {
            currentStateAI = AIStates.FollowPlayer;
        }

        currentAITarget = null;
        currentPlayerTarget = null;

        // The material index must match the one FixedUpdate tints on flinch: 1 for Melee, 2 for
        // any other class. A non-melee mesh therefore needs at least three materials.
        if (mesh)
        {
            if (currentCharacterClass == PlayerClass.Melee)
                originalColor = mesh.materials[1].color;
            else
                originalColor = mesh.materials[2].color;
        }

    }
    // Update
    private void Update()
    {
        // Only the Play state runs gameplay, and only for a living character. SetUp and End leave
        // the character untouched by Update.
        switch (gameManager.currentState)
        {
            case GameManager.InGameStates.SetUp:
                break;
            case GameManager.InGameStates.Play:
                if (!isDead)
                    GamePlayUpdate();
                break;
            case GameManager.InGameStates.End:
                break;
        }

    }

    // Fixed Update
    private void FixedUpdate()
    {
        // Health can go negative through TakeDamage. This clamps it before anything else on the
        // step reads it.
        if (healthPoints < 0)
        {
            healthPoints = 0;
        }

        // Keeps the model centred on the physics body horizontally while leaving its local height
        // free.
        characterModel.transform.localPosition = new Vector3(0f, characterModel.transform.localPosition.y, 0f);


        // Player Actions
        if (!isDead)
        {
            if (animator)
            {
                // Snapshots of all three layers taken on each step. Later checks in this method,
                // and the combo bool clearing, compare against these.
                baseStateInfo = animator.GetCurrentAnimatorStateInfo(0);

                if (animator.layerCount > 1)
                    layer2StateInfo = animator.GetCurrentAnimatorStateInfo(1);

                if (animator.layerCount > 2)
                    layer3StateInfo = animator.GetCurrentAnimatorStateInfo(2);

                // Attacking means layer 1 is in any state other than Nothing, or is still blending
                // between states.
                isAttacking = (layer2StateInfo.nameHash == _NothingState && !animator.IsInTransition(1)) ? false : true;
            }

            // Red tint for as long as layer 2 sits in the flinch state. Every other step restores
            // the captured colour.
            if (mesh && layer3StateInfo.nameHash == _FlinchState)
            {
                if (currentCharacterClass == PlayerClass.Melee)
                {
                    mesh.materials[1].color = Color.red;
                }
                else
                {
                    mesh.materials[2].color = Color.red;
                }
            }
            else if (mesh)
            {
                if (currentCharacterClass == PlayerClass.Melee)
                {
                    mesh.materials[1].color = originalColor;
                }
                else
                {
                    mesh.materials[2].color = originalColor;
                }
            }




            // logic for player and AI
            if (baseStateInfo.nameHash != deadState)
            {
                // If not flinching, we can do things
                if (layer3StateInfo.nameHash != _FlinchState)
                {
                    // Only ranged characters manage cooldown and heat. The melee case does nothing
                    // here.
                    switch (currentCharacterClass)
                    {
                        case PlayerClass.Melee:
                            break;
                        case PlayerClass.Range:
                            // Counts the cooldown down by the physics step. Time.deltaTime inside
                            // FixedUpdate is the fixed step length.
                            if (currentRangeAttackBuffer > 0f)
                            {
                                currentRangeAttackBuffer -= Time.deltaTime;
                            }
                            // The overheat flag lasts until the whole cooldown, including any
                            // penalty, has run out.
                            if (currentRangeAttackBuffer <= 0f)
                            {
                                isOverheat = false;
                            }

                            if (rangeAttackHeat > 0f)
                            {
                                rangeAttackHeat -= (Time.deltaTime) * currentRangeAttackHeatDecrement;
                            }

                            // Overheat check. For example, with a limit of 10, heat of 10.5 adds
                            // the penalty to the buffer, resets heat to 0 and marks the character
                            // overheated.
                            if (rangeAttackHeat >= currentRangeAttackOverHeatLimit)
                            {
                                // add penalty to attack rate
                                currentRangeAttackBuffer += currentRangeOverHeatPenalty;

                                // reset attack heat
                                rangeAttackHeat = 0f;

                                isOverheat = true;
                            }
                            break;
                    }

                    // The juice particles start when the weapon is activated and not depleted, and
                    // stop when it is deactivated and depleted. Mixed states leave the particles
                    // as they are.
                    if (currentWeapon)
                    {
                        Item currentItem = currentWeapon.GetComponent<Item>();

                        if (currentItem.isActivate && !currentItem.isDepleted)
                        {
                            if (juiceUpParticleObject && !juiceUpParticleObject.particleSystem.isPlaying)
                            {
                                juiceUpParticleObject.particleSystem.Play();
                            }
                        }
                        else if (!currentItem.isActivate && currentItem.isDepleted)
                        {
                            if (juiceUpParticleObject && juiceUpParticleObject.particleSystem.isPlaying)
                            {
                                juiceUpParticleObject.particleSystem.Stop();
                            }
                        }
                    }


                    switch (gameManager.currentState)
                    {
                        case GameManager.InGameStates.SetUp:
                            break;
                        case GameManager.InGameStates.Play:

                            switch (togglePlayerAI)
                            {
                                // Player
                                case PlayerOrAI.Player:
                                    // Q activates the power of the weapon held by the
                                    // GameManager's current player. That weapon must report
                                    // canActivate. The HUD flags are raised at the same time.
                                    if (Input.GetKeyDown(KeyCode.Q))
                                    {
                                        if (gameManager.currentPlayerScript.GetCurrentWeapon() && gameManager.currentPlayerScript.GetCurrentWeapon().GetComponent<Item>().canActivate)
                                        {
                                            Debug.Log("Activate Power");
                                            gameManager.HudGUIScript.isJuiced = true;
                                        
                                            // doOnce is raised only on the first activation, when
                                            // isJuiceR flips from false to true.
                                            if (!gameManager.HudGUIScript.isJuiceR)
                                            {
                                                gameManager.HudGUIScript.doOnce = true;
                                                gameManager.HudGUIScript.isJuiceR = true;
                                            }
                                            ActivatePower();
                                        }
                                        else
                                        {
                                            Debug.Log("Not enough juice to activate or weapon is depleted");
                                        }
                                    }

                                    // Can we walk?
                                    if (Input.anyKey)
                                    {
                                        // Input.anyKey also covers mouse buttons. A click with no
                                        // movement keys calls MoveTo with zero axes, which sets
                                        // the horizontal velocity to zero.
                                        MoveTo();
                                    }
                                    else
                                    {
                                        // With no key held, the horizontal velocity decays by
                                        // slowDownPercent on each step, as described on that
                                        // field.
                                        Vector3 v	=	rigidbody.velocity;
                                        v.x			*=	slowDownPercent;
                                        v.z			*=	slowDownPercent;
                                        rigidbody.velocity	=	v;
                                    }
                                    // With holdMouseButton false, only the step on which the left
                                    // button goes down attacks. With it true, every step with the
                                    // button held calls Attack.
                                    if (!holdMouseButton)
                                    {
                                        if (Input.GetMouseButtonDown(0))
                                        {

                                            if (currentWeapon)
                                            {
                                                
                                                Attack();
                                            }

                                        }
                                        else
                                        {
                                            // Without a fresh click, Cast0 is released once the
                                            // cast state has been entered, so the cast does not
                                            // loop.
                                            if (layer2StateInfo.nameHash == _Cast)
                                            {

                                                animator.SetBool("Cast0", false);
                                            }
                                        }


                                    }
                                    else
                                    {
                                        if (Input.GetMouseButton(0))
                                        {
                                            // Debug builds call Attack even without a weapon.
                                            // Attack still checks for a weapon per class.
                                            if (currentWeapon || Debug.isDebugBuild)
                                            {
                                                // The first held attack marks the matching HUD
                                                // tutorial flag: hasAttack1 for Melee, hasAttack2
                                                // for Range.
                                                if (!gameManager.HudGUIScript.hasAttack1 || !gameManager.HudGUIScript.hasAttack2)
                                                {
                                                    if (currentCharacterClass == PlayerClass.Melee)
                                                    {
                                                        gameManager.HudGUIScript.hasAttack1 = true;
                                                    }
                                                    else if (currentCharacterClass == PlayerClass.Range)
                                                    {
                                                        gameManager.HudGUIScript.hasAttack2 = true;
                                                    }
                                                }

                                                Attack();
                                            }

                                        }
                                        else
                                        {
                                            if (layer2StateInfo.nameHash == _Cast)
                                            {

                                                animator.SetBool("Cast0", false);
                                            }
                                        }
                                    }

                                    // A right click tries to assign a target to the AI ally
                                    // through SelectAITarget.
                                    if (Input.GetMouseButtonDown(1))
                                    {
                                        SelectAITarget();
                                    }

                                    // Each combo bool is cleared once the animator has entered its
                                    // state, so the bool acts like a trigger. For example, Sword1
                                    // is cleared once layer 1 reports Sword1.
                                    if (currentWeapon)
                                    {
                                        Item i = currentWeapon.GetComponent<Item>();
                                        switch (i.currentWeaponType)
                                        {
                                            case WeaponType.Sword:
                                                if (layer2StateInfo.nameHash == _Sword0State)
                                                {
                                                    animator.SetBool("Sword0", false);
                                                }
                                                else if (layer2StateInfo.nameHash == _Sword1State)
                                                {
                                                    animator.SetBool("Sword1", false);
                                                }
                                                else if (layer2StateInfo.nameHash == _Sword2State)
                                                {
                                                    animator.SetBool("Sword2", false);
                                                }
                                                break;
                                            case WeaponType.Hammer:
                                                if (layer2StateInfo.nameHash == _Hammer0State)
                                                {
                                                    animator.SetBool("Hammer0", false);
                                                }
                                                else if (layer2StateInfo.nameHash == _Hammer1State)
                                                {
                                                    animator.SetBool("Hammer1", false);
                                                }
                                                else if (layer2StateInfo.nameHash == _Hammer2State)
                                                {
                                                    animator.SetBool("Hammer2", false);
                                                }
                                                else if (layer2StateInfo.nameHash == _Hammer3State)
                                                {
                                                    animator.SetBool("Hammer3", false);
                                                }
                                                break;
                                            case WeaponType.Axe:
                                                if (layer2StateInfo.nameHash == _Axe0State)
                                                {
                                                    animator.SetBool("Axe0", false);
                                                }
                                                else if (layer2StateInfo.nameHash == _Axe1State)
                                                {
                                                    animator.SetBool("Axe1", false);
                                                }
                                                else if (layer2StateInfo.nameHash == _Axe2State)
                                                {
                                                    animator.SetBool("Axe2", false);
                                                }
                                                else if (layer2StateInfo.nameHash == _Axe3State)
                                                {
                                                    animator.SetBool("Axe3", false);
                                                }
                                                break;
                                        }
                                    }
                                    // Rotate to face the mouse pointer
                                    rigidbody.constraints &= ~RigidbodyConstraints.FreezeRotationY;

                                    RotateTo();
                                    break;

                                // Or its the PlayerOrAI
                                case PlayerOrAI.AI:

                                    // The AI fetches the player reference from the GameManager
                                    // once it has none.
                                    if (player)
                                    {
                                        // cloneWeapon is spun toward newRotateWeaponBy and
                                        // destroyed a quarter second later. Y rotation is unfrozen
                                        // only after it is gone.
                                        if (cloneWeapon)
                                        {
                                            // Check to see if our rotation is correct
                                            if (cloneWeapon.transform.localRotation != newRotateWeaponBy)
                                            {
                                                cloneWeapon.transform.RotateAroundLocal(Vector3.up, (rotateWeaponSpeed) * Time.deltaTime);
                                            }

                                            Destroy(cloneWeapon, .25f);
                                        }
                                        
                                        if (cloneWeapon == null)
                                        {
                                            rigidbody.constraints &= ~RigidbodyConstraints.FreezeRotationY;
                                        }
                                    }
                                    else
                                    {
                                        player = gameManager.currentPlayerObject;
                                    }

                                // Facing for each AI state. Movement happens separately, in
                                // ControlAIStates through GamePlayUpdate.
                                switch (currentStateAI)
                                {
                                    case AIStates.Flee:
                                        // We want to move to opposite of target
                                        Vector3 fleePoint	=	transform.position + fleeDirection.normalized;
                                        fleePoint.y			=	transform.position.y;

                                        transform.LookAt(fleePoint);

                                        break;
                                    case AIStates.InCombat:
                                        // Rotate to target

                                        if (currentPlayerTarget)
                                        {
                                            // Target priority: the player-assigned target first,
                                            // then the AI's own target, and otherwise the player.
                                            // All are flattened to the character's height.
                                            Vector3 targetPoint	=	currentPlayerTarget.transform.position;
                                            targetPoint.y		=	transform.position.y;
                                            transform.LookAt(targetPoint);
                                        }
                                        else if (currentAITarget)
                                        {
                                            Vector3 targetPoint	=	 currentAITarget.transform.position;
                                            targetPoint.y		=	transform.position.y;
                                            transform.LookAt(targetPoint);
                                        }
                                        else
                                        {
                                            Vector3 targetPoint	=	player.transform.position;
                                            targetPoint.y		=	transform.position.y;
                                            transform.LookAt(targetPoint);
                                        }

                                        break;
                                    case AIStates.FollowPlayer:

                                        // Face the player
                                        Vector3 targetPos = player.transform.position;
                                        targetPos.y = transform.position.y;
                                        transform.LookAt(targetPos);

                                        break;
                                }
                                break;
                            default:
                                    Debug.Log("Error in toggle AI or Plater");
                                break;
                        }

                        break;
                        case GameManager.InGameStates.End:
                            break;
                    }

                }
                else
                {
                    // While flinching, only the Flinch bool is cleared, so each TakeDamage call
                    // triggers one flinch.
                    animator.SetBool("Flinch", false);
                }

            }
        }
        else // We are dead
        {
            // Dead branch: HitPoints stays in sync and isAttacking is dropped.
            if (layer3StateInfo.nameHash != deadState)
            {
                animator.SetInteger("HitPoints", healthPoints);
            }

            // Every combo and cast bool is cleared so no attack animation restarts on a dead
            // character.
            if (isAttacking)
            {
                isAttacking = false;
            }
            if (currentWeapon)
            {
                Item i = currentWeapon.GetComponent<Item>();
                switch (i.currentWeaponType)
                {
                    case WeaponType.Sword:
                        if (layer2StateInfo.nameHash == _Sword0State)
                        {
                            animator.SetBool("Sword0", false);
                        }
                        else if (layer2StateInfo.nameHash == _Sword1State)
                        {
                            animator.SetBool("Sword1", false);
                        }
                        else if (layer2StateInfo.nameHash == _Sword2State)
                        {
                            animator.SetBool("Sword2", false);
                        }
                        break;
                    case WeaponType.Hammer:
                        if (layer2StateInfo.nameHash == _Hammer0State)
                        {
                            animator.SetBool("Hammer0", false);
                        }
                        else if (layer2StateInfo.nameHash == _Hammer1State)
                        {
                            animator.SetBool("Hammer1", false);
                        }
                        else if (layer2StateInfo.nameHash == _Hammer2State)
                        {
                            animator.SetBool("Hammer2", false);
                        }
                        else if (layer2StateInfo.nameHash == _Hammer3State)
                        {
                            animator.SetBool("Hammer3", false);
                        }
                        break;
                    case WeaponType.Axe:
                        if (layer2StateInfo.nameHash == _Axe0State)
                        {
                            animator.SetBool("Axe0", false);
                        }
                        else if (layer2StateInfo.nameHash == _Axe1State)
                        {
                            animator.SetBool("Axe1", false);
                        }
                        else if (layer2StateInfo.nameHash == _Axe2State)
                        {
                            animator.SetBool("Axe2", false);
                        }
                        else if (layer2StateInfo.nameHash == _Axe3State)
                        {
                            animator.SetBool("Axe3", false);
                        }
                        break;
                }
            }

            if (animator.GetBool("Cast0"))
            {
                animator.SetBool("Cast0", false);
            }

            if (animator)
            {
                baseStateInfo = animator.GetCurrentAnimatorStateInfo(0);

                if (animator.layerCount > 1)
                    layer2StateInfo = animator.GetCurrentAnimatorStateInfo(1);

                if (animator.layerCount > 2)
                    layer3StateInfo = animator.GetCurrentAnimatorStateInfo(2);
            }

            // A flinch already playing at death still has its bool released.
            if (layer3StateInfo.nameHash == _FlinchState)
            {
                animator.SetBool("Flinch", false);
            }
        }
    }

    // Gameplay updates
    private void GamePlayUpdate()
    {
        // Death is detected here as well as in TakeDamage, so health set to zero from outside also
        // kills the character.
        if (healthPoints <= 0)
        {
            healthPoints = 0;
            isDead = true;

            

            // Player is dead, lose game
            switch (togglePlayerAI)
            {
                // When the player dies while the AI partner lives, the GameManager is asked to
                // switch control. The HUD death flag is set either way.
                case PlayerOrAI.Player:
                    gameManager.HudGUIScript.isYouDied = true;
                    if (!gameManager.currentAIScript.isDead)
                    {
                        gameManager.PlayerSwitch();
                    }


                    break;
                case PlayerOrAI.AI:
                    gameManager.HudGUIScript.isAllyDied = true;

                    break;
            }
        }
        else if (healthPoints > healthLimit)
        {
            // Healing past the cap is cut back. For example, 12 with a limit of 10 becomes 10.
            healthPoints = healthLimit;
        }


        // The animator receives the clamped health on every frame.
        animator.SetInteger("HitPoints", healthPoints);

        // Is player dead?
        if (!isDead)
        {
            // Speed ignores vertical motion, so falling alone does not count as running.
            Vector3 vel = rigidbody.velocity;
            vel.y = 0f;
            currentSpeed = vel.magnitude;


            // AI or Player?
            switch (togglePlayerAI)
            {
                // Player is alive
                case PlayerOrAI.Player:

                    // A Player character whose player field refers to itself clears it. Otherwise
                    // it runs down the gotNewEquip timer.
                    if (gameObject != player)
                    {

                        if (gotNewEquip >= 0)
                        {
                            gotNewEquip -= Time.deltaTime;
                        }

                    }
                    else
                    {
                        player = null;
                    }

                    break;

                // Player is AI
                case PlayerOrAI.AI:

                    // What is our current target?
                    if (player)
                    {
                        // The AI state machine only runs once a player reference is known. Until
                        // then, the reference is fetched from the GameManager.
                        ControlAIStates();
                    }
                    else
                    {
                        player = gameManager.currentPlayerObject;
                    }
                    
                    break;
            }

            // Check our facing directions
            
            if (togglePlayerAI != PlayerOrAI.Player)
            {
                // AI characters never strafe, so both strafe bools are forced off.
                if (animator.GetBool("StrafeRight"))
                {
                    animator.SetBool("StrafeRight", false);
                }
                if (animator.GetBool("StrafeLeft"))
                {
                    animator.SetBool("StrafeLeft", false);
                }
            }
            else // Then the player is in control
            {
                // Below a speed of 1, strafing is off. Above it, the dot product of the normalized
                // velocity with forward picks a direction. Above 0.8 (within about 37 degrees of
                // facing) means forward, below -0.8 means backward, and anything strictly between
                // means sideways. A dot of exactly 0.8 or -0.8 matches no branch and leaves the
                // flags as they were. The animator's Speed parameter receives the result after
                // this block.
                if (currentSpeed > 1f)
                {
                    dotProduct = Vector3.Dot(rigidbody.velocity.normalized, transform.forward);
                    // Forward
                    if (dotProduct > 0.8)
                    {
                        animator.SetBool("StrafeRight", false);
                        animator.SetBool("StrafeLeft", false);
                    }
                    // Back
                    else if (dotProduct < -0.8)
                    {
                        // Moving backward sends a negative speed to the animator, so the Speed
                        // parameter carries direction as well as magnitude.
                        currentSpeed = -currentSpeed;
                        animator.SetBool("StrafeRight", false);
                        animator.SetBool("StrafeLeft", false);
                    }
                    // Side Dirs
                    else if (dotProduct > -0.8f && dotProduct < 0.8f)
                    {
                        float rightDotProduct = Vector3.Dot(rigidbody.velocity.normalized, transform.right);
                        // right
                        if (rightDotProduct > .25)
                        {
                            // To the side, a right-vector dot above 0.25 means strafe right.
                            // Anything else, including slightly left or straight sideways-left,
                            // means strafe left.
                            animator.SetBool("StrafeRight", true);
                            animator.SetBool("StrafeLeft", false);
                        }
                        // left
                        else
                        {
                            animator.SetBool("StrafeRight", false);
                            animator.SetBool("StrafeLeft", true);
                        }
                    }

                }
                else
                {
                    animator.SetBool("StrafeRight", false);
                    animator.SetBool("StrafeLeft", false);
                }
            }

            // Set Velo
            animator.SetFloat("Speed", currentSpeed);


        }
    }

    // Moving
    private void MoveTo()
    {
        // We have moved, this is gud?
        gameManager.HudGUIScript.hasMoved = true;

		// Find the current x,z
		Vector3 rigidbodyVelocity = Vector3.zero;

		// Input is mapped to the world axes: Vertical to z and Horizontal to x, independent of
		// facing or camera.
		if (Input.GetAxis("Vertical") != 0)
		{
			rigidbodyVelocity.z += Input.GetAxis("Vertical");
		}
		
		if (Input.GetAxis("Horizontal") != 0)
		{
			rigidbodyVelocity.x += Input.GetAxis("Horizontal");
		}

		// Normalizing makes every direction full speed. For example, input (1, 0, 1) becomes about
		// (7.07, 0, 7.07) at moveSpeed 10, a magnitude of 10. Zero input normalizes to zero.
		rigidbodyVelocity = rigidbodyVelocity.normalized * moveSpeed;
		// Vertical speed is kept so gravity and falls continue while steering.
		rigidbodyVelocity.y = rigidbody.velocity.y; 

		rigidbody.velocity = rigidbodyVelocity;

    }

    // Rotate to the direction we are facing
    private void RotateTo()
    {
        // The mouse ray is cast only against the GameManager's ground collider, out to the
        // camera's far clip plane. Clicks on other objects still aim at the ground behind them.
        if (gameManager.mainCameraObject)
        {
            GameObject localCam = gameManager.mainCameraObject;
            Ray hitTest = localCam.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();

            // If the ray misses the ground, nothing turns and aimDotX keeps its old value.
            if (gameManager.ground.collider.Raycast(hitTest, out hit, localCam.camera.farClipPlane))
            {
                if (hit.transform.gameObject)
                {
                    Vector3 targetPoint = hit.point;

                    targetPoint.y = transform.position.y;

                    Vector3 adjustVector = new Vector3(1f, 0f, 0f);

                    // aimDotX is the dot product of the aim direction from the previous frame with
                    // world +X, so it lies in [-1, 1]. The offset is then forced to be zero or
                    // negative and is applied to target z. For example, with aimAdjustVariable 2
                    // and the aim pointing straight along +X, the target is moved 2 units towards
                    // -z.
                    perspectiveOffset = aimAdjustVariable * aimDotX;

                    if (perspectiveOffset > 0)
                    {
                        perspectiveOffset *= -1f;
                    }

                    if (perspectiveOffset > 0)
                    {
                        perspectiveOffset *= -1f;
                    }

                    // Turning happens only when the cursor is more than 2 units away, so pointing
                    // at the character itself does not make it spin. The ShotSpot aims at the same
                    // shifted point.
                    if (Vector3.Distance(targetPoint, transform.position) > 2)
                    {
                        targetPoint.z += perspectiveOffset;
                        transform.LookAt(targetPoint);
                        shotSpot.transform.LookAt(targetPoint);
                    }

                    // compare position
                    Vector3 dotLine = new Vector3(targetPoint.x - transform.position.x, 0, targetPoint.z - transform.position.z);
                    // Debug line in the editor from the character to the aim point.
                    Debug.DrawLine(transform.position, targetPoint);
                    

                    // Stores the aim direction's x component for the next call. For example,
                    // aiming straight along +X gives 1, and aiming along z gives 0.
                    aimDotX = Vector3.Dot(dotLine.normalized, adjustVector);

                }
            }
        }
    }

    /// <summary>
    /// Advances the melee combo one step by setting the bool of the state after the current one.
    /// For example, a sword in Sword0 sets Sword1. Sword2, Hammer3 and Axe3 are final steps, and
    /// calls made during them request nothing. Ranged characters fall through without action.
    /// </summary>
    private void MeleeAttack()
    {
        if (currentWeapon)
        {
            Item currentItem = currentWeapon.GetComponent<Item>();

            // The layer-1 snapshot is refreshed here only when the animator has exactly two
            // layers. Otherwise the value from the caller is used.
            if (animator.layerCount == 2)
                layer2StateInfo = animator.GetCurrentAnimatorStateInfo(1);


            if (animator)
            {

                // Hold LeftMouse Attack


                switch (currentCharacterClass)
                {
                    case PlayerClass.Melee:

                            switch (currentItem.currentWeaponType)
                            {
                                case WeaponType.Sword:
                                    // From Nothing, a new combo begins at step 0.
                                    if (layer2StateInfo.nameHash == _NothingState)
                                    {
                                        animator.SetBool("Sword0", true);
                                    }
                                    else if (layer2StateInfo.nameHash == _Sword0State)
                                    {
                                        animator.SetBool("Sword1", true);
                                    }
                                    else if (layer2StateInfo.nameHash == _Sword1State)
                                    {
                                        animator.SetBool("Sword2", true);
                                    }
                                    break;
                                case WeaponType.Hammer:
                                    if (layer2StateInfo.nameHash == _NothingState)
                                    {
                                        animator.SetBool("Hammer0", true);
                                    }
                                    else if (layer2StateInfo.nameHash == _Hammer0State)
                                    {
                                        animator.SetBool("Hammer1", true);
                                    }
                                    else if (layer2StateInfo.nameHash == _Hammer1State)
                                    {
                                        animator.SetBool("Hammer2", true);
                                    }
                                    else if (layer2StateInfo.nameHash == _Hammer2State)
                                    {
                                        animator.SetBool("Hammer3", true);
                                    }
                                    break;
                                case WeaponType.Axe:
                                    if (layer2StateInfo.nameHash == _NothingState)
                                    {
                                        animator.SetBool("Axe0", true);
                                    }
                                    else if (layer2StateInfo.nameHash == _Axe0State)
                                    {
                                        animator.SetBool("Axe1", true);
                                    }
                                    else if (layer2StateInfo.nameHash == _Axe1State)
                                    {
                                        animator.SetBool("Axe2", true);
                                    }
                                    else if (layer2StateInfo.nameHash == _Axe2State)
                                    {
                                        animator.SetBool("Axe3", true);
                                    }
                                    break;
                            }
                        break;

                    case PlayerClass.Range:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Fires one shot when the cooldown has run out: it starts the cast animation, fires the
    /// ShotSpot and reloads the cooldown. The sound and heat depend on the weapon's power state.
    /// </summary>
    private void RangeAttack()
    {
        if(currentWeapon)
        {
            Item currentItem = currentWeapon.GetComponent<Item>();

            // While cooling down, a call only releases Cast0 once the cast state has started.
            if (currentRangeAttackBuffer <= 0.0f)
            {

                animator.SetBool("Cast0", true);
                shotSpot.Shoot();
                currentRangeAttackBuffer = currentRangeAttackBufferSet;

                // A normal shot plays the normal cast sound and adds heat.
                if (!currentItem.isActivate)
                {
                    if (gameManager.GetAudioManager())
                    {
                        gameManager.GetAudioManager().PlayNormalCast();
                    }

                    rangeAttackHeat += currentRangeAttackHeatPerAttack;
                }
                else
                {
                    // An activated weapon with charge plays its element's sound and adds no heat.
                    // Once depleted, it sounds and heats like a normal shot.
                    if (!currentItem.isDepleted)
                    {
                        switch (currentItem.currentWeaponEffect)
                        {
                            case WeaponEffect.Fire:
                                if (gameManager.GetAudioManager())
                                {
                                    gameManager.GetAudioManager().PlayFireCast();
                                }
                                break;
                            case WeaponEffect.Ice:
                                if (gameManager.GetAudioManager())
                                {
                                    gameManager.GetAudioManager().PlaySnowCast();
                                }
                                break;
                            case WeaponEffect.Lightning:
                                if (gameManager.GetAudioManager())
                                {
                                    gameManager.GetAudioManager().PlayElectricCast();
                                }
                                break;
                        }

                    }
                    else
                    {
                        if (gameManager.GetAudioManager())
                        {
                            gameManager.GetAudioManager().PlayNormalCast();
                        }
                    }

                    // If we are depleted, a.k.a not activated, we don't get extra heat
                    if (currentItem.isDepleted)
                    {
                        rangeAttackHeat += currentRangeAttackHeatPerAttack;

                    }
                }

            }
            else
            {
                if (layer2StateInfo.nameHash == _Cast)
                {
                    animator.SetBool("Cast0", false);
                }
            }
        }
    }

    /// <summary>
    /// Dispatches one AI state per frame while the character is alive and not in the dead base
    /// state. FollowPlayer hands over to InCombat as soon as detection reports enemies, and it
    /// takes one frame before combat logic runs.
    /// </summary>
    private void ControlAIStates()
    {
        // Is player dead?
        if (!isDead)
        {
            if (baseStateInfo.nameHash != deadState)
            {


                switch (currentStateAI)
                {
                    // Follow the Player
                    case AIStates.FollowPlayer:
                        // No one within radius
                        if (!detectionRangeScript.areEnemiesInRange)
                        {
                            FollowPlayerAI();
                        }
                        else // Someone is in the radius
                        {

                            currentStateAI = AIStates.InCombat;
                        }

                        break;
                    // In Combat with Target
                    case AIStates.InCombat:

                        CombatAI();

                        break;

                    // Doing nothing
                    case AIStates.None:
                        // The None state only logs, every frame, until something sets another
                        // state.
                        Debug.Log("Break, not in a AI state");
                        break;

                    // Flee Mode
                    case AIStates.Flee:
                        FleeAI();
                        break;
                    default:
                        // An unknown state pauses the editor.
                        Debug.Break();
                        break;
                }

            }
        }
        else
        {
            if (layer3StateInfo.nameHash != deadState)
            {
                animator.SetInteger("HitPoints", healthPoints);
            }

            if (isAttacking)
            {
                isAttacking = false;
            }

            // A negative currentSpeed only comes from backward player movement. In that case,
            // velocity is damped by a fifth on each call.
            if (currentSpeed < 0f)
            {
                rigidbody.velocity *= .8f;
            }

            if (currentWeapon)
            {
                Item i = currentWeapon.GetComponent<Item>();
                switch (i.currentWeaponType)
                {
                    case WeaponType.Axe:
                        if (layer2StateInfo.nameHash == _Axe0State)
                        {
                            animator.SetBool("Axe0", false);
                        }
                        else if (layer2StateInfo.nameHash == _Axe1State)
                        {
                            animator.SetBool("Axe1", false);
                        }
                        else if (layer2StateInfo.nameHash == _Axe2State)
                        {
                            animator.SetBool("Axe2", false);
                        }
                        else if (layer2StateInfo.nameHash == _Axe3State)
                        {
                            animator.SetBool("Axe3", false);
                        }
                        break;
                    case WeaponType.Sword:
                        if (layer2StateInfo.nameHash == _Sword0State)
                        {
                            animator.SetBool("Sword0", false);
                        }
                        else if (layer2StateInfo.nameHash == _Sword1State)
                        {
                            animator.SetBool("Sword1", false);
                        }
                        else if (layer2StateInfo.nameHash == _Sword2State)
                        {
                            animator.SetBool("Sword2", false);
                        }
                        break;
                    case WeaponType.Hammer:
                        if (layer2StateInfo.nameHash == _Hammer0State)
                        {
                            animator.SetBool("Hammer0", false);
                        }
                        else if (layer2StateInfo.nameHash == _Hammer1State)
                        {
                            animator.SetBool("Hammer1", false);
                        }
                        else if (layer2StateInfo.nameHash == _Hammer2State)
                        {
                            animator.SetBool("Hammer2", false);
                        }
                        else if (layer2StateInfo.nameHash == _Hammer3State)
                        {
                            animator.SetBool("Hammer3", false);
                        }
                        break;
                }
            }

            if (animator.GetBool("Cast0"))
            {
                animator.SetBool("Cast0", false);
            }

        }
    }

    /// <summary>
    /// Entry point for player attacks. The animator snapshot is refreshed right before MeleeAttack
    /// so the combo step is chosen from the current state, not the one from the start of the step.
    /// </summary>
    private void Attack()
    {

        Item currentItem;

        switch(currentCharacterClass)
        {
            case PlayerClass.Melee:

                if(currentWeapon)
                {

                    if (animator)
                    {
                        baseStateInfo = animator.GetCurrentAnimatorStateInfo(0);

                        if (animator.layerCount > 1)
                            layer2StateInfo = animator.GetCurrentAnimatorStateInfo(1);

                        if (animator.layerCount > 2)
                            layer3StateInfo = animator.GetCurrentAnimatorStateInfo(2);

                        isAttacking = (layer2StateInfo.nameHash == _NothingState && !animator.IsInTransition(1)) ? false : true;
                    }
                    
                    MeleeAttack();

                    currentItem = currentWeapon.GetComponent<Item>();

                    // After MeleeAttack requests the next step, the bool of the state already
                    // entered is cleared. For example, in Sword0, Sword1 is set and Sword0 is
                    // released.
                    switch (currentItem.currentWeaponType)
                    {
                        case WeaponType.Sword:
                            if (layer2StateInfo.nameHash == _Sword0State)
                            {
                                animator.SetBool("Sword0", false);
                            }
                            else if (layer2StateInfo.nameHash == _Sword1State)
                            {
                                animator.SetBool("Sword1", false);
                            }
                            else if (layer2StateInfo.nameHash == _Sword2State)
                            {
                                animator.SetBool("Sword2", false);
                            }
                            break;
                        case WeaponType.Hammer:
                            if (layer2StateInfo.nameHash == _Hammer0State)
                            {
                                animator.SetBool("Hammer0", false);
                            }
                            else if (layer2StateInfo.nameHash == _Hammer1State)
                            {
                                animator.SetBool("Hammer1", false);
                            }
                            else if (layer2StateInfo.nameHash == _Hammer2State)
                            {
                                animator.SetBool("Hammer2", false);
                            }
                            else if (layer2StateInfo.nameHash == _Hammer3State)
                            {
                                animator.SetBool("Hammer3", false);
                            }
                            break;
                        case WeaponType.Axe:
                            if (layer2StateInfo.nameHash == _Axe0State)
                            {
                                animator.SetBool("Axe0", false);
                            }
                            else if (layer2StateInfo.nameHash == _Axe1State)
                            {
                                animator.SetBool("Axe1", false);
                            }
                            else if (layer2StateInfo.nameHash == _Axe2State)
                            {
                                animator.SetBool("Axe2", false);
                            }
                            else if (layer2StateInfo.nameHash == _Axe3State)
                            {
                                animator.SetBool("Axe3", false);
                            }
                            break;
                    }
                }

                break;

            case PlayerClass.Range:

                if (currentWeapon)
                {
                    // The ranged branch checks the cooldown here as well as in RangeAttack, so the
                    // animator snapshot is only taken when a shot can fire.
                    if (currentRangeAttackBuffer <= 0f)
                    {
                        if (animator)
                        {
                            baseStateInfo = animator.GetCurrentAnimatorStateInfo(0);

                            if (animator.layerCount > 1)
                                layer2StateInfo = animator.GetCurrentAnimatorStateInfo(1);

                            if (animator.layerCount > 2)
                                layer3StateInfo = animator.GetCurrentAnimatorStateInfo(2);

                            isAttacking = (layer2StateInfo.nameHash == _NothingState && !animator.IsInTransition(1)) ? false : true;
                        }

                        RangeAttack();
                    }


                }
                else
                {
                    Debug.Log("No weapon in hand");
                }
                break;

            default:
                Debug.Log("No class set");
                break;
        }

    }

    /// <summary>
    /// Returns the held weapon's damage, or 0 without a weapon. AI characters scale it by
    /// doDamageAIModifier and truncate, so weapon damage 5 at 0.5 gives 2.
    /// </summary>
    public int DoDamage()
    {
        int wepDamage = 0;
        switch (togglePlayerAI)
        {
            case PlayerOrAI.AI:
                if (currentWeapon)
                {
                    Item wep = currentWeapon.GetComponent<Item>();
                    wepDamage = (int)(wep.damage * doDamageAIModifier);
                }
                break;
            case PlayerOrAI.Player:
                if (currentWeapon)
                {
                    Item wep = currentWeapon.GetComponent<Item>();
                    wepDamage = wep.damage;
                }
                break;
            default:
                wepDamage = 0;
                break;
        }

        return (wepDamage);
    }

    /// <summary>
    /// Applies damage and reports whether it was applied. It returns false for a dead character or
    /// zero damage, and true otherwise. Negative damage raises health, which GamePlayUpdate later
    /// caps at healthLimit.
    /// </summary>
    public bool TakeDamage(int damage)
    {
        // This can be for player or AI?
        if (!isDead)
        {
            if (damage != 0)
            {
                switch (togglePlayerAI)
                {
                    case PlayerOrAI.AI:
                        // AI health drops by the scaled, truncated damage. The floating text and
                        // the flee accumulator use the raw value.
                        healthPoints -= (int)(damage * damageModifierAI);

                        // Screen y is flipped against the HUD height because WorldToScreenPoint
                        // measures from the bottom of the screen while the HUD draws from the top.
                        int x	= (int)gameManager.mainCameraObject.camera.WorldToScreenPoint(transform.position).x;
                        int y	= (int)gameManager.mainCameraObject.camera.WorldToScreenPoint(transform.position).y;

                        if(gameManager.HudGUIScript)
                        {
                            y = ((int)gameManager.HudGUIScript.scrHeight - y);
                            gameManager.HudGUIScript.setDTxt(x,y,HudGUI.dTType.plyDmg, damage);
                        }

                        // Add to damage accumulator, this would cause the AI to flee a bit
                        accumulateDamageAI	+= damage;
                        if (accumulateDamageAI >= damageThresholdAI)
                        {
                            accumulateDamageAI	=	0f;
                            CalculateFleeAI();
                            currentStateAI		=	AIStates.Flee;
                        }

                        break;
                    case PlayerOrAI.Player:
                        healthPoints -= damage;

                        int playerX = (int)gameManager.mainCameraObject.camera.WorldToScreenPoint(transform.position).x;
                        int playerY = (int)gameManager.mainCameraObject.camera.WorldToScreenPoint(transform.position).y;

                        if (gameManager.HudGUIScript)
                        {
                            playerY = ((int)gameManager.HudGUIScript.scrHeight - playerY);
                            gameManager.HudGUIScript.setDTxt(playerX, playerY, HudGUI.dTType.plyDmg, damage);
                        }
                        break;
                    default:
                        healthPoints -= damage;
                        int screenX = (int)gameManager.mainCameraObject.camera.WorldToScreenPoint(transform.position).x;
                        int screenY = (int)gameManager.mainCameraObject.camera.WorldToScreenPoint(transform.position).y;

                        if (gameManager.HudGUIScript)
                        {
                            screenY = ((int)gameManager.HudGUIScript.scrHeight - screenY);
                            gameManager.HudGUIScript.setDTxt(screenX, screenY, HudGUI.dTType.plyDmg, healthPoints);
                        }
                        break;
                }
                // The hit sound plays for any applied damage, including the killing blow.
                if (gameManager.GetAudioManager())
                {
                    gameManager.GetAudioManager().PlayCharacterHit();
                }
                // Same death handling as GamePlayUpdate, so the death takes effect at the moment
                // of the hit rather than on the next frame.
                if (healthPoints <= 0)
                {
                    healthPoints = 0;
                    isDead       = true;

                    // Player is dead, lose game
                    switch (togglePlayerAI)
                    {
                        case PlayerOrAI.Player:
                            gameManager.HudGUIScript.isYouDied = true;
                            if (!gameManager.currentAIScript.isDead)
                            {
                                gameManager.PlayerSwitch();
                            }

                            break;
                        case PlayerOrAI.AI:
                            gameManager.HudGUIScript.isAllyDied = true;

                            break;
                    }
                }

                // A flinch is requested only when one is not already playing, so rapid hits do not
                // restart it.
                if (animator && layer3StateInfo.nameHash != _FlinchState)
                {
                    animator.SetBool("Flinch", true);
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    // If the player alters character
    public void PlayerCharacterChanged(GameObject newPlayer)
    {
        // The stored reference matches the argument. Destroyed objects compare as null in Unity,
        // so they are stored as plain null.
        if (newPlayer)
        {
            player = newPlayer;
        }
        else if (!newPlayer)
        {
            player = null;
        }
    }

    // In the Follow Player State (this is so they don't flicker in animation)
    private void FollowPlayerAI()
    {

        // Keeps the AI near the player. It first refreshes the animator snapshot and clears any
        // attack or cast bools left over from combat, so no swing continues while following.
        if (animator)
        {
            baseStateInfo = animator.GetCurrentAnimatorStateInfo(0);

            if (animator.layerCount > 1)
                layer2StateInfo = animator.GetCurrentAnimatorStateInfo(1);

            if (animator.layerCount > 2)
                layer3StateInfo = animator.GetCurrentAnimatorStateInfo(2);
        }

        if (currentWeapon)
        {
            if (layer2StateInfo.nameHash == _Cast)
            {
                animator.SetBool("Cast0", false);
            }

            Item i = currentWeapon.GetComponent<Item>();
            switch (i.currentWeaponType)
            {
                case WeaponType.Axe:
                    if (layer2StateInfo.nameHash == _Axe0State)
                    {
                        animator.SetBool("Axe0", false);
                    }
                    else if (layer2StateInfo.nameHash == _Axe1State)
                    {
                        animator.SetBool("Axe1", false);
                    }
                    else if (layer2StateInfo.nameHash == _Axe2State)
                    {
                        animator.SetBool("Axe2", false);
                    }
                    else if (layer2StateInfo.nameHash == _Axe3State)
                    {
                        animator.SetBool("Axe3", false);
                    }
                    break;
                case WeaponType.Sword:
                    if (layer2StateInfo.nameHash == _Sword0State)
                    {
                        animator.SetBool("Sword0", false);
                    }
                    else if (layer2StateInfo.nameHash == _Sword1State)
                    {
                        animator.SetBool("Sword1", false);
                    }
                    else if (layer2StateInfo.nameHash == _Sword2State)
                    {
                        animator.SetBool("Sword2", false);
                    }
                    break;
                case WeaponType.Hammer:
                    if (layer2StateInfo.nameHash == _Hammer0State)
                    {
                        animator.SetBool("Hammer0", false);
                    }
                    else if (layer2StateInfo.nameHash == _Hammer1State)
                    {
                        animator.SetBool("Hammer1", false);
                    }
                    else if (layer2StateInfo.nameHash == _Hammer2State)
                    {
                        animator.SetBool("Hammer2", false);
                    }
                    else if (layer2StateInfo.nameHash == _Hammer3State)
                    {
                        animator.SetBool("Hammer3", false);
                    }
                    break;
            }
        }

        // Distance is measured on the horizontal plane because the target height is replaced with
        // the character's own.
        if (player)
        {
            Vector3 targetPos = player.transform.position;

            targetPos.y = transform.position.y;

            float distance = Vector3.Distance(targetPos, transform.position);

            if (distance > closeToPlayerDistanceAI)
            {
                Vector3 moveToTarget = targetPos - transform.position;

                Vector3 normalizedVelo = moveToTarget.normalized * (moveSpeedAI);

                // The change needed to reach the desired velocity is added with y zeroed. The
                // horizontal velocity lands exactly on the desired value, and falling is kept. For
                // example, a desired (0.3, 0, 0) against a velocity of (1, -2, 0) gives (0.3, -2,
                // 0).
                Vector3 deltaVelo = normalizedVelo - rigidbody.velocity;

                if (Mathf.Abs(currentSpeed) < maxSpeedAI)
                {
                    deltaVelo.y = 0;
                    rigidbody.velocity += deltaVelo;
                }

            }
            else if (Mathf.Abs(currentSpeed) > 1f)
            {

                // Inside closeToPlayerDistanceAI and above a speed of 1, x and z are multiplied by
                // 0.8 on each call, so the AI slows to a stop.
                Vector3 velo = rigidbody.velocity;
                velo = new Vector3(velo.x * .8f, rigidbody.velocity.y, rigidbody.velocity.z * .8f);

                rigidbody.velocity = velo;
            }
        }

        // The state is written back, so a follow step always leaves the AI in FollowPlayer.
        currentStateAI = AIStates.FollowPlayer;
    }

    // In the Combat AI STate
    private void CombatAI()
    {
        // Check to see if any enemies are in the area
        if (detectionRangeScript.areEnemiesInRange)
        {

            // We know what type of character we are
            // Pick melee or range
            // Stop if in attack distance
            // Solve for AI's target
            if (currentPlayerTarget)
            {
                // Combat against the player-assigned target, measured in full 3D distance. The
                // in-range check picks between standing still to attack and approaching with
                // MoveToTarget.
                float distance;
                distance = Vector3.Distance(currentPlayerTarget.transform.position, transform.position);
                float weaponAttackRange = 0f;

                switch (currentCharacterClass)
                {
                    case PlayerClass.Melee:
                        weaponAttackRange = attackDistanceAI;

                        // A boss target extends melee reach by its SphereCollider radius. For
                        // example, an attackDistanceAI of 1 and a radius of 3 give a reach of 4.
                        if (currentPlayerTarget.GetComponent<Boss>())
                        {
                            weaponAttackRange += currentPlayerTarget.GetComponent<Boss>().gameObject.GetComponent<SphereCollider>().radius;
                        }

                        break;
                    case PlayerClass.Range:
                        // Ranged AI attacks from as far as the current preset's range.
                        weaponAttackRange = currentRangeRange;
                        break;
                    default:
                        weaponAttackRange = attackDistanceAI;
                        break;
                }

                // We are in range
                if (distance <= weaponAttackRange)
                {
                    // We are close so we don't move
                    rigidbody.velocity = new Vector3(0f, rigidbody.velocity.y, 0f);

                    // We rotate to target
                    AttackTarget(currentPlayerTarget);
                    // After an attack call, the cast bool is released once the cast state is
                    // running, so one cast does not chain into the next.
                    if (layer2StateInfo.nameHash == _Cast)
                    {
                        animator.SetBool("Cast0", false);
                    }
                }
                else
                {
                    // Out of range, the AI approaches. MoveToTarget keeps the state at InCombat.
                    MoveToTarget(currentPlayerTarget);
                }
            }
            else if (currentAITarget)
            {
                // Same logic for the AI's own target, used when no player-assigned target exists.
                float distance;
                distance = Vector3.Distance(currentAITarget.transform.position, transform.position);
                float weaponAttackRange = 0f;

                switch (currentCharacterClass)
                {
                    case PlayerClass.Melee:
                        weaponAttackRange = attackDistanceAI;

                        if (currentAITarget.GetComponent<Boss>())
                        {
                            weaponAttackRange += currentAITarget.GetComponent<Boss>().gameObject.GetComponent<SphereCollider>().radius;
                        }

                        break;
                    case PlayerClass.Range:
                        weaponAttackRange = currentRangeRange;
                        break;
                    default:
                        weaponAttackRange = attackDistanceAI;
                        break;
                }

                // We are in range
                if (distance <= weaponAttackRange)
                {
                    // We are close so we don't move
                    rigidbody.velocity = new Vector3(0f, rigidbody.velocity.y, 0f);

                    // We rotate to target
                    AttackTarget(currentAITarget);

                    if (layer2StateInfo.nameHash == _Cast)
                    {

                        animator.SetBool("Cast0", false);
                    }
                }
                else
                {
                    MoveToTarget(currentAITarget);
                }

            }
            else
            {
                // With no target yet, the closest enemy is picked. The attack or approach starts
                // on the next call.
                currentAITarget = detectionRangeScript.GetClosestEnemy();
            }
        }
        else // No enemies in the area, follow the player?
        {
            // With no enemies detected, the AI returns to following. Any previous targets stay
            // stored.
            currentStateAI = AIStates.FollowPlayer;
        }
    }

    // Attack The target that we have
    private void AttackTarget(GameObject target)
    {

        // Calls the attack for the character's class when a weapon is held. Facing the target is
        // handled by the InCombat case in FixedUpdate.
        switch (currentCharacterClass)
        {
            case PlayerClass.Melee:

                // If we have the weapon we need, we can attack
                if (currentWeapon)
                {
                    MeleeAttack();
                }

                break;
            case PlayerClass.Range:

                // If we have the weapon we need, we can attack
                if (currentWeapon)
                {
                    RangeAttack();
                }

                break;
        }

    }
    // The target is not in range, so move towards target
    private void MoveToTarget(GameObject target)
    {
        // Clears attack and cast bools as FollowPlayerAI does, then steers toward the target with
        // the same velocity-delta method.
        if (animator)
        {
            baseStateInfo = animator.GetCurrentAnimatorStateInfo(0);

            if (animator.layerCount > 1)
                layer2StateInfo = animator.GetCurrentAnimatorStateInfo(1);

            if (animator.layerCount > 2)
                layer3StateInfo = animator.GetCurrentAnimatorStateInfo(2);
        }

        Item currentItem;
        if (currentWeapon)
        {
            if (layer2StateInfo.nameHash == _Cast)
            {

                animator.SetBool("Cast0", false);
            }
            currentItem = currentWeapon.GetComponent<Item>();

            switch (currentItem.currentWeaponType)
            {
                case WeaponType.Axe:
                    if (layer2StateInfo.nameHash == _Axe0State)
                    {
                        animator.SetBool("Axe0", false);
                    }
                    else if (layer2StateInfo.nameHash == _Axe1State)
                    {
                        animator.SetBool("Axe1", false);
                    }
                    else if (layer2StateInfo.nameHash == _Axe2State)
                    {
                        animator.SetBool("Axe2", false);
                    }
                    else if (layer2StateInfo.nameHash == _Axe3State)
                    {
                        animator.SetBool("Axe3", false);
                    }
                    break;
                case WeaponType.Sword:
                    if (layer2StateInfo.nameHash == _Sword0State)
                    {
                        animator.SetBool("Sword0", false);
                    }
                    else if (layer2StateInfo.nameHash == _Sword1State)
                    {
                        animator.SetBool("Sword1", false);
                    }
                    else if (layer2StateInfo.nameHash == _Sword2State)
                    {
                        animator.SetBool("Sword2", false);
                    }
                    break;
                case WeaponType.Hammer:
                    if (layer2StateInfo.nameHash == _Hammer0State)
                    {
                        animator.SetBool("Hammer0", false);
                    }
                    else if (layer2StateInfo.nameHash == _Hammer1State)
                    {
                        animator.SetBool("Hammer1", false);
                    }
                    else if (layer2StateInfo.nameHash == _Hammer2State)
                    {
                        animator.SetBool("Hammer2", false);
                    }
                    else if (layer2StateInfo.nameHash == _Hammer3State)
                    {
                        animator.SetBool("Hammer3", false);
                    }
                    break;
            }
        }


        Vector3 targetPos = target.transform.position;

        targetPos.y = transform.position.y;

        float distance;

        // The horizontal distance is compared with currentRangeRange for both classes. CombatAI
        // has already decided the target is outside attack reach.
        distance = Vector3.Distance(targetPos, transform.position);

        // If we are too far away, get closer
        if (distance > currentRangeRange)
        {

            Vector3 moveToTarget    = targetPos - transform.position;
            Vector3 normalizedVelo  = moveToTarget.normalized * (moveSpeedAI);
            Vector3 deltaVelo       = normalizedVelo - rigidbody.velocity;

            if (Mathf.Abs(currentSpeed) < maxSpeedAI)
            {
                deltaVelo.y = 0;
                rigidbody.velocity += deltaVelo;
            }

        }
        // else stop moving
        else if (Mathf.Abs(currentSpeed) > 1f)
        {
            // Stop Moving
            Vector3 velo = rigidbody.velocity;
            // Once within range, braking multiplies x and z by 0.8 on each call above a speed of
            // 1.
            velo = new Vector3(velo.x * .8f, rigidbody.velocity.y, rigidbody.velocity.z * .8f);

            rigidbody.velocity = velo;
        }

        // Approaching still counts as combat.
        currentStateAI = AIStates.InCombat;

    }

    // Setting the current weapon
    public void SetCurrentWeapon(GameObject weapon)
    {
        // Only the reference changes. Ranged presets are applied when SwitchRangePreset is called.
        currentWeapon = weapon;
    }

    // Getting the current weapon
    public GameObject GetCurrentWeapon()
    {
        // Destroyed weapons compare as null, so this returns null for them.
        if (currentWeapon)
        {
            return currentWeapon;
        }
        else
            return null;

    }

    // Get the Combo System
    public ComboSystem GetComboSystem()
    {
        // Set once in Start from the ComboSystem on the same object.
        return comboSystem;
    }

    /// <summary>
    /// Needs a held weapon. It copies the preset matching the magic weapon type into the current
    /// fields and pushes them to the ShotSpot.
    /// </summary>
    public void SwitchRangePreset()
    {
        Item currentItem = currentWeapon.GetComponent<Item>();



        // Weapon types other than the three magic ones copy no preset, but the current values are
        // still pushed to the ShotSpot below.
        switch (currentItem.currentWeaponType)
        {
            case WeaponType.MagicWeapon1:

                switch (currentWeapon.GetComponent<Item>().currentWeaponEffect)
                {
                    case WeaponEffect.Fire:
                        currentMagicType				=			MagicType.Fire;
                        break;
                    case WeaponEffect.Ice:
                        currentMagicType				=			MagicType.Ice;
                        break;
                    case WeaponEffect.Lightning:
                        currentMagicType				=			MagicType.Lightning;
                        break;
                    case WeaponEffect.None:
                        currentMagicType				=			MagicType.None;
                        break;
                }

                currentRangeAttackStrength					=			rangeAttackStrengthA;
                currentRangeSpeed							=			rangeSpeedA;
                currentRangeRange							=			rangeRangeA;
                // The cooldown starts full after a switch. With the default 0.5, the first shot
                // can come half a second later.
                currentRangeAttackBuffer					=			rangeAttackBufferA;
                currentRangeAttackBufferSet					=			rangeAttackBufferA;
                currentRangeAttackOverHeatLimit				=			rangeAttackOverHeatLimitA;
                currentRangeOverHeatPenalty					=			rangeOverHeatPenaltyA;
                currentRangeAttackHeatPerAttack				=			rangeAttackHeatPerAttackA;
                currentRangeAttackHeatDecrement				=			rangeHeatDecrementA;

                break;
            case WeaponType.MagicWeapon2:
                

                switch (currentWeapon.GetComponent<Item>().currentWeaponEffect)
                {
                    case WeaponEffect.Fire:
                        currentMagicType				=			MagicType.Fire;
                        break;
                    case WeaponEffect.Ice:
                        currentMagicType				=			MagicType.Ice;
                        break;
                    case WeaponEffect.Lightning:
                        currentMagicType				=			MagicType.Lightning;
                        break;
                    case WeaponEffect.None:
                        currentMagicType				=			MagicType.None;
                        break;
                }

                currentRangeAttackStrength					=			rangeAttackStrengthB;
                currentRangeSpeed							=			rangeSpeedB;
                currentRangeRange							=			rangeRangeB;
                currentRangeAttackBuffer					=			rangeAttackBufferB;
                currentRangeAttackBufferSet					=			rangeAttackBufferB;
                currentRangeAttackOverHeatLimit				=			rangeAttackOverHeatLimitB;
                currentRangeOverHeatPenalty					=			rangeOverHeatPenaltyB;
                currentRangeAttackHeatPerAttack				=			rangeAttackHeatPerAttackB;
                currentRangeAttackHeatDecrement				=			rangeHeatDecrementB;

                break;
            case WeaponType.MagicWeapon3:
                

                switch (currentWeapon.GetComponent<Item>().currentWeaponEffect)
                {
                    case WeaponEffect.Fire:
                        currentMagicType				=			MagicType.Fire;
                        break;
                    case WeaponEffect.Ice:
                        currentMagicType				=			MagicType.Ice;
                        break;
                    case WeaponEffect.Lightning:
                        currentMagicType				=			MagicType.Lightning;
                        break;
                    case WeaponEffect.None:
                        currentMagicType				=			MagicType.None;
                        break;
                }

                currentRangeAttackStrength					=			rangeAttackStrengthC;
                currentRangeSpeed							=			rangeSpeedC;
                currentRangeRange							=			rangeRangeC;
                currentRangeAttackBuffer					=			rangeAttackBufferC;
                currentRangeAttackBufferSet					=			rangeAttackBufferC;
                currentRangeAttackOverHeatLimit				=			rangeAttackOverHeatLimitC;
                currentRangeOverHeatPenalty					=			rangeOverHeatPenaltyC;
                currentRangeAttackHeatPerAttack				=			rangeAttackHeatPerAttackC;
                currentRangeAttackHeatDecrement				=			rangeHeatDecrementC;

                break;
        }

        // The ShotSpot receives damage, range, speed, weapon type and element together, so
        // projectiles match the new preset.
        shotSpot.SetDamage(currentRangeAttackStrength);
        shotSpot.SetRange(currentRangeRange);
        shotSpot.SetSpeed(currentRangeSpeed);
        shotSpot.SetCurrentWeapon(currentWeapon.GetComponent<Item>().currentWeaponType);
        shotSpot.SetCurrentElement(currentMagicType);
    }

    // Raycast hit for AI target selection
    private void SelectAITarget()
    {
        // Casts from the mouse through every layer except the detection spheres and the
        // environment. A hit on an object tagged Enemy becomes the AI ally's player-assigned
        // target.
        if (gameManager.mainCameraObject)
        {
            GameObject localCam	=	gameManager.mainCameraObject;
            Ray hitTest			=	localCam.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit		=	new RaycastHit();

            int layerDetectionZone	=	LayerMask.NameToLayer("Detection Sphere");
            int layerEnvironment	=	LayerMask.NameToLayer("Enviroment");
            // Builds a bit mask of the two layers. The ~ in the Raycast call inverts it so those
            // two are skipped and all others are hit.
            int ignoredLayers = (1 << layerDetectionZone) | (1 << layerEnvironment);
            // YOU MUST IVERT YOUR MASK WITH ~
            if (Physics.Raycast(hitTest, out hit, localCam.camera.farClipPlane,~ignoredLayers))
            {
                if (hit.transform.gameObject)
                {
                    // object detection
                    GameObject target = hit.transform.gameObject;
                    
                    if (target.tag == "Enemy")
                    {
                        // The target is given to the GameManager's current AI script, not to this
                        // character.
                        gameManager.currentAIScript.currentPlayerTarget = target;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses a flee direction. All current targets are dropped first, so combat does not resume
    /// mid-flee.
    /// </summary>
    private void CalculateFleeAI()
    {
        currentAITarget = null;
        currentPlayerTarget = null;

        // Which direction should we flee?
        Collider[] detectedColliders	=	Physics.OverlapSphere(transform.position , GetComponent<EnemyDetection>().radius);

        // The offsets from the character to every Enemy-tagged collider inside the detection
        // radius are summed. The flee direction is the normalized opposite.
        Vector3 diffPos			=	Vector3.zero;

        if (detectedColliders.Length > 0)
        {
            GameObject targ	=	null;

            foreach (Collider col in detectedColliders)
            {
                if (col.gameObject)
                {

                    targ	=	col.gameObject;

                    if (targ.tag == "Enemy")
                    {
                        // For example, enemies 2 units along +x and 2 along +z sum to (2, 0, 2).
                        // At a height of 0, the flee direction becomes about (-0.71, 0, -0.71).
                        diffPos	+=	targ.transform.position - transform.position;
                    }

                }
            }

            if (diffPos != Vector3.zero)
            {
                diffPos.y	=	transform.position.y;
                fleeDirection	=	-(diffPos.normalized);
            }
            else
            {
                // With no enemies found, the AI runs toward the player instead. When the sphere
                // finds no colliders at all, fleeDirection keeps its previous value.
                diffPos				=	gameManager.currentPlayerObject.transform.position - transform.position;
                diffPos.y			=	transform.position.y;
                fleeDirection		=	diffPos.normalized;
            }
        }
    }

    /// <summary>
    /// Runs the flee while no player-assigned target exists. With a zero flee direction, nothing
    /// happens and the state stays Flee.
    /// </summary>
    private void FleeAI()
    {

        

        if (!currentPlayerTarget)
        {
            if (fleeDirection != Vector3.zero)
            {
                // The timer only runs while moving. With 30 seconds, the AI flees for 30 seconds
                // of frames, then stops, refills the timer and follows the player again.
                fleeTimeAI -= Time.deltaTime;

                // This is simply fleeDirection, flattened and scaled to moveSpeedAI, then applied
                // with the same velocity-delta method as the other steering code.
                Vector3 moveVector = ((transform.position + fleeDirection) - transform.position);
                moveVector.y = 0f;
                Vector3 normalizedVelo	=	moveVector.normalized * (moveSpeedAI);
                Vector3 deltaVelo		=	normalizedVelo - rigidbody.velocity;

                if (currentSpeed < maxSpeedAI)
                {
                    deltaVelo.y			= 0;
                    rigidbody.velocity += deltaVelo;
                }

                if (fleeTimeAI <= 0f)
                {
                    rigidbody.velocity	=	new Vector3(0f, rigidbody.velocity.y, 0f);
                    fleeTimeAI			=	fleeTimeReset;
                    currentStateAI		=	AIStates.FollowPlayer;
                }
            }
        }
        else // Enemy cuaght up to us, we won't run any more
        {
            // A right-click target ends the flee at once. The timer is refilled and the AI goes
            // back into combat.
            fleeTimeAI			=	fleeTimeReset;
            currentStateAI		=	AIStates.InCombat;
        }
    }

    /// <summary>
    /// Activates the weapon held by the GameManager's current player, which is not necessarily this
    /// character's weapon.
    /// </summary>
    private void ActivatePower()
    {
        gameManager.currentPlayerScript.GetCurrentWeapon().GetComponent<Item>().isActivate = true;
    }


    // Fire Getter and Setter
    public void ToggleFire(bool toggle)
    {
        // Plain setters and getters for the three effect flags. Nothing in this class reads the
        // flags except these getters.
        isFired = toggle;
    }

    public bool	GetIsFired()
    {
        return isFired;
    }

    // Ice Getter and Setter
    public void ToggleIce(bool toggle)
    {
        isIced = toggle;
    }

    public bool	GetIsIced()
    {
        return isIced;
    }

    // Lightning Getter and Setter
    public void ToggleLightning(bool toggle)
    {
        isLightninged = toggle;
    }

    public bool	GetIsLightninged()
    {
        return isLightninged;
    }
}
