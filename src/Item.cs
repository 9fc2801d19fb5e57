/*
 * Drives a pickup or weapon. Start trims the setup to the chosen item type and effect. Update runs
 * the ground life span, the juice charge, the charge particles and the swing trail. OnTriggerEnter
 * turns hits on Enemy-tagged colliders into knockback, damage, combo counts and status effects. A
 * hit counts only while the item is off the ground and its holder, set through
 * SetCurrentCharacter, is attacking. While the item is activated, fire, ice and lightning are
 * spawned as Burn, Ice or Stun children of the enemy, and a second hit refreshes the existing
 * child instead of adding another.
 */
using UnityEngine;
using System;

public enum ItemType { None, Weapon, Instant, Inventory };
public enum InventoryItems { None };
public enum WeaponEffect { None, Fire, Ice, Lightning };
public enum WeaponType { None, Sword, Hammer, Axe, MagicWeapon1, MagicWeapon2, MagicWeapon3 };
public enum WeaponClass { Melee, Range };
// HudGUI picks the melee hero's element icon by comparing (int)WeaponEffect with these values, so
// Lightning and Ice stand in this order for each weapon to show its own icon.
public enum MagicType { None, Fire, Lightning, Ice };

public class Item : MonoBehaviour
{
    public int potionHealAmount = 5;
    public ItemType currentItemType = ItemType.Weapon;

    /// <summary>
    /// The holder, or null while nobody carries the item; it drives the trail and is the source of
    /// damage and of the knockback direction on hits.
    /// </summary>
    private GameObject currentCharacter;
    public GameManager gameManager;
    private ComboSystem comboSystem;
    public InventoryItems currentInventoryType;

    private bool setToPlayer;
    public GameObject trailRenderer;
    private TrailRenderer weaponTrail;
    public float weaponTrailTime = 1.0f;

    public bool isOnGround = true;
    public int damage = 1;

    public WeaponEffect currentWeaponEffect;
    public WeaponType currentWeaponType;
    public WeaponClass currentWeaponClass;

    public GameObject lightningObjectPrefab;
    private Lightning lightningScript;

    public GameObject burnObjectPrefab;

    public GameObject iceObjectPrefab;
    /// <summary>
    /// Added to the enemy's damage modifier while it is iced; the Ice object keeps the same amount
    /// and subtracts it when it expires.
    /// </summary>
    public float iceDamageModifier;

    /// <summary>
    /// Charge needed to activate. Once currentJuice reaches it, Update caps the juice at this value
    /// and raises canActivate; zero turns off both activation and the charge particles.
    /// </summary>
    public float juiceToActivate;
    /// <summary>
    /// Subtracted once per whole second of activation, not scaled by frame time.
    /// </summary>
    public float juiceDecrementPerSecond;
    /// <summary>
    /// Set when the juice runs out during activation; from then on Update no longer drains and orbs
    /// no longer refill this item, and after Start nothing in this class clears it.
    /// </summary>
    public bool isDepleted;
    public bool canActivate;
    public bool isActivate;
    /// <summary>
    /// Seconds since the last drain; it keeps its value between activations, so a new activation
    /// can drain sooner than a full second.
    /// </summary>
    private float juiceTimer;
	public ParticleSystem weaponParticle;
	/// <summary>
	/// Inspector emission rate and start size, read in Start and used as the full-charge values
	/// when the particles are scaled.
	/// </summary>
	private float particleEmitMax;
	private float particleStartSizeMax;
	
    public float weaponSpeed = 15.0f;
    public float knockBackForce = 5000.0f;
    /// <summary>
    /// Life span in seconds given to each spawned Burn, Ice or Stun, and applied again when an
    /// affected enemy is hit a second time.
    /// </summary>
    public int durationInSeconds = 5;
    public int damagePerSecondFire = 1;
    /// <summary>
    /// A multiplier on walk speed, not an amount removed: with the default 0.1, a walk speed of 5
    /// becomes 0.5.
    /// </summary>
    public float iceSlowPercent = 0.1f;
    public float currentJuice = 1.0f;

    /// <summary>
    /// Seconds the item may lie on the ground before it destroys itself; lifeSpanReset keeps the
    /// starting value.
    /// </summary>
    public float lifeSpan = 10.0f;
    private float lifeSpanReset;

    public bool playerTouching;

    // Use this for initialization
    void Start()
    {
        // Captured before any countdown, so Update can restore the full time whenever the item is
        // held.
        lifeSpanReset = lifeSpan;
		if(weaponParticle)
		{
	        particleEmitMax = weaponParticle.emissionRate;
	        particleStartSizeMax = weaponParticle.startSize;
		}
        if (trailRenderer)
            weaponTrail = trailRenderer.GetComponent<TrailRenderer>();

        switch (currentItemType)
        {
            // Instant and Inventory items carry no effect and no charge; a zero juiceToActivate
            // keeps canActivate false and the charge particles stopped.
            case ItemType.Instant:
                currentWeaponEffect = WeaponEffect.None;
                currentWeaponType = WeaponType.None;
                currentJuice = 0.0f;
                juiceToActivate = 0.0f;
                break;

            case ItemType.Inventory:
                currentWeaponEffect = WeaponEffect.None;
                currentWeaponType = WeaponType.None;
                currentJuice = 0.0f;
                juiceToActivate = 0.0f;
                break;

            // With no weapon type the item only logs, and both switches below are skipped, so
            // prefabs, juice and weapon class stay as set in the inspector.
            case ItemType.Weapon:
                if (currentWeaponType == WeaponType.None)
                    Debug.Log("Weapon type not set, please set before implementing into game");
                else
                {
                    // Only the prefab of the chosen effect is kept, and the charge starts full;
                    // WeaponEffect.None also zeroes juiceToActivate, so such a weapon never
                    // becomes activatable.
                    switch (currentWeaponEffect)
                    {
                        case WeaponEffect.Ice:
                            lightningObjectPrefab = null;
                            burnObjectPrefab = null;
                            currentJuice = 1.0f;
                            break;

                        case WeaponEffect.Lightning:
                            iceObjectPrefab = null;
                            burnObjectPrefab = null;
                            currentJuice = 1.0f;
                            break;

                        case WeaponEffect.Fire:
                            iceObjectPrefab = null;
                            lightningObjectPrefab = null;
                            currentJuice = 1.0f;
                            break;

                        case WeaponEffect.None:
                            burnObjectPrefab = null;
                            iceObjectPrefab = null;
                            lightningObjectPrefab = null;
                            currentJuice = 1.0f;
                            juiceToActivate = 0.0f;
                            break;
                    }

                    // Sword, Hammer and Axe are melee; the three magic weapons are ranged.
                    switch (currentWeaponType)
                    {
                        case WeaponType.Axe:
                            currentWeaponClass = WeaponClass.Melee;
                            break;

                        case WeaponType.Hammer:
                            currentWeaponClass = WeaponClass.Melee;
                            break;

                        case WeaponType.Sword:
                            currentWeaponClass = WeaponClass.Melee;
                            break;

                        case WeaponType.MagicWeapon1:
                            currentWeaponClass = WeaponClass.Range;
                            break;

                        case WeaponType.MagicWeapon2:
                            currentWeaponClass = WeaponClass.Range;
                            break;

                        case WeaponType.MagicWeapon3:
                            currentWeaponClass = WeaponClass.Range;
                            break;
                    }
                }
                break;

            case ItemType.None:
                Debug.Log("Item not set up properly");
                break;
        }

        setToPlayer = false;
        // Found by tag here, replacing any GameManager assigned in the inspector.
        gameManager = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();
        currentCharacter = null;
        canActivate = false;
        isActivate = false;
        isDepleted = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The life span only runs down while the item is on the ground; while it is held the value
        // snaps back, so a dropped item always gets the whole time again.
        if (isOnGround)
        {
            if (lifeSpan > 0.0f)
                lifeSpan -= Time.deltaTime;
            else
                Destroy(gameObject);
        }
        else
            lifeSpan = lifeSpanReset;

        // While activated, the juice drains in whole-second steps. Example: with a threshold of 1
        // and a decrement of 0.25, the juice is 0.75, 0.5, 0.25 and 0 after 1, 2, 3 and 4 seconds.
        // The next frame sees zero, ends the activation and marks the item depleted. The zero test
        // comes before the drain, so the end is noticed one frame after the last step.
        if (isActivate && !isDepleted)
        {
            juiceTimer += Time.deltaTime;

            if (currentJuice <= 0.0f)
            {
                isActivate = false;
                isDepleted = true;
                currentJuice = 0.0f;
            }
            else if (juiceTimer >= 1.0f)
            {
                juiceTimer = 0.0f;
                currentJuice -= juiceDecrementPerSecond;
            }
            canActivate = false;
        }
		else if(weaponParticle)
		{
			if(juiceToActivate != 0.0f)
			{
				// The charge ratio is capped at 1. Example: juice 0.5 against a threshold of 1
				// gives half the emission rate and half the start size, while juice 2 gives the
				// full values.
				float emitMod = currentJuice/juiceToActivate;
				if(emitMod > 1.0f)
					emitMod = 1.0f;
		        weaponParticle.emissionRate = emitMod * particleEmitMax;
		        weaponParticle.startSize = emitMod * particleStartSizeMax;
				if(!weaponParticle.isPlaying)
					weaponParticle.Play();
			}
			else if(weaponParticle.isPlaying)
			{
				weaponParticle.Clear();
				weaponParticle.Stop();
			}
		}
		
        // The trail follows the holder's attack state: it is on with weaponTrailTime while the
        // holder attacks, and off with a zero time otherwise.
        if (currentCharacter)
        {
            Character currChar = currentCharacter.GetComponent<Character>();
            if (currChar.isAttacking)
            {
                // weaponTrail is only fetched when trailRenderer is set, so the trailRenderer test
                // guards both branches.
                if (trailRenderer && !weaponTrail.enabled)
                {
                    weaponTrail.time = weaponTrailTime;
                    weaponTrail.enabled = true;
                }
            }
            else if(trailRenderer && weaponTrail.enabled)
            {
                weaponTrail.time = 0.0f;
                weaponTrail.enabled = false;
            }

        }

        // Juice above the threshold is clamped; for example, a refill to 1.5 with a threshold of 1
        // leaves 1. A zero threshold skips this step, so such items never become activatable.
        if (juiceToActivate > 0 && currentJuice >= juiceToActivate)
        {
            currentJuice = juiceToActivate;
            canActivate = true;
        }

        switch (currentItemType)
        {
            case ItemType.Instant:
                break;

            case ItemType.Inventory:
                break;

            case ItemType.Weapon:
                // A weapon that runs dry loses its burn prefab, so fire hits can neither spawn nor
                // refresh burns afterwards; nothing in this class sets the prefab back.
                if (currentJuice <= 0.0f)
                    burnObjectPrefab = null;
                break;
        }


    }

    public ItemType GetItemType()
    {
        return currentItemType;
    }

    void OnTriggerEnter(Collider other)
    {
        // Only Enemy-tagged colliders count; a Boss is matched below by its component, so it needs
        // this tag too.
        if (other.tag == "Enemy")
        {
            Vector3 myPosition = other.transform.position;
            myPosition.Set(transform.position.x, 1, transform.position.z);

            // Hits count only while the item is held and the holder is attacking.
            if (!isOnGround && currentCharacter && currentCharacter.GetComponent<Character>().isAttacking)
            {
                // The knockback points from the holder to the enemy. It is applied to any
                // Enemy-tagged rigidbody, before the Enemy or Boss component is looked up.
                other.gameObject.rigidbody.AddForce((other.gameObject.transform.position - currentCharacter.transform.position).normalized * knockBackForce);
                if (other.GetComponent<Enemy>())
                {
                    Enemy enemyScript = other.GetComponent<Enemy>();

                    if (enemyScript)
                    {
                        switch (currentWeaponEffect)
                        {
                            case WeaponEffect.Fire:
                                // Status effects apply only while the weapon is activated; the
                                // damage below is dealt either way.
                                if (isActivate)
                                {
                                    // On the first hit a Burn is spawned at the enemy and parented
                                    // to it, so it moves with the enemy. ToggleFire marks the
                                    // enemy, so later hits take the refresh branch.
                                    if (!enemyScript.GetIsFired())
                                    {
                                        if (burnObjectPrefab)
                                        {
                                            GameObject tempBurn = Instantiate(burnObjectPrefab) as GameObject;
                                            Burn burnScript = tempBurn.GetComponent<Burn>();
                                            burnScript.SetDamage(damagePerSecondFire);
                                            burnScript.SetLifeSpan(durationInSeconds);
                                            burnScript.SetEnemy(other.gameObject);
                                            enemyScript.ToggleFire(true);
                                            tempBurn.transform.position = other.gameObject.transform.position;
                                            tempBurn.transform.parent = other.gameObject.transform;
                                        }
                                    }
                                    else
                                    {
                                        if (burnObjectPrefab)
                                        {
                                            // On a refresh, the enemy's existing Burn gets a new
                                            // life span and damage, so burns don't stack.
                                            Burn burnScript = other.gameObject.GetComponentInChildren<Burn>();
                                            burnScript.SetLifeSpan(durationInSeconds);
                                            burnScript.SetDamage(damagePerSecondFire);
                                        }
                                    }
                                }
                                break;

                            case WeaponEffect.Ice:
                                if (isActivate)
                                {
                                    if (!enemyScript.GetIsIced())
                                    {
                                        if (iceObjectPrefab)
                                        {
                                            GameObject tempIce = Instantiate(iceObjectPrefab) as GameObject;
                                            Ice iceScript = tempIce.GetComponent<Ice>();
                                            iceScript.SetEnemy(other.gameObject);
                                            iceScript.SetLifeSpan(durationInSeconds);
                                            iceScript.SetSlowPercent(iceSlowPercent);
                                            // The speed is stored before it is cut, so the Ice
                                            // object can restore it. Example: a walk speed of 4
                                            // with a factor of 0.1 becomes 0.4, and goes back to 4
                                            // when the ice expires.
                                            iceScript.SetOriginalSpeed(enemyScript.walkSpeed);
                                            iceScript.damageModifier = iceDamageModifier;
                                            enemyScript.walkSpeed *= iceSlowPercent;
                                            enemyScript.SetDamageModifier(enemyScript.GetDamageModifier() + iceDamageModifier);
                                            enemyScript.ToggleIce(true);
                                            tempIce.transform.position = other.gameObject.transform.position;
                                            tempIce.transform.parent = other.gameObject.transform;
                                        }
                                    }
                                    else
                                    {
                                        if (iceObjectPrefab)
                                        {
                                            Ice iceScript = other.gameObject.GetComponentInChildren<Ice>();
                                            iceScript.SetLifeSpan(durationInSeconds);
                                            iceScript.SetSlowPercent(iceSlowPercent);
                                            // On a refresh, the old modifier is taken off before
                                            // the new one is added, and the speed is rebuilt from
                                            // the stored original. Repeated hits therefore don't
                                            // compound: 4 stays at 0.4 rather than dropping to
                                            // 0.04.
                                            enemyScript.SetDamageModifier(enemyScript.GetDamageModifier() - iceScript.damageModifier);
                                            iceScript.damageModifier = iceDamageModifier;
                                            enemyScript.SetDamageModifier(enemyScript.GetDamageModifier() + iceScript.damageModifier);
                                            enemyScript.walkSpeed = iceScript.GetOriginalSpeed() * iceSlowPercent;
                                        }
                                    }
                                }
                                break;

                            case WeaponEffect.Lightning:
                                if (isActivate)
                                {
                                    if (!enemyScript.GetIsLightninged())
                                    {
                                        if (lightningObjectPrefab)
                                        {
                                            // Lightning stuns: the Stun object stores the current
                                            // speed, and the enemy's speed is set to zero.
                                            GameObject tempLightning = Instantiate(lightningObjectPrefab) as GameObject;
                                            Stun stunScript = tempLightning.GetComponent<Stun>();
                                            stunScript.SetLifeSpan(durationInSeconds);
                                            stunScript.SetOriginalSpeed(enemyScript.walkSpeed);
                                            stunScript.SetEnemy(other.gameObject);
                                            enemyScript.ToggleLightning(true);
                                            enemyScript.walkSpeed = 0;
                                            tempLightning.transform.position = other.gameObject.transform.position;
                                            tempLightning.transform.parent = other.gameObject.transform;
                                        }
                                    }
                                    else
                                    {
                                        if (lightningObjectPrefab)
                                        {
                                            // A repeat hit only extends the existing stun.
                                            Stun stunScript = other.gameObject.GetComponentInChildren<Stun>();
                                            stunScript.SetLifeSpan(durationInSeconds);
                                        }
                                    }

                                }
                                break;

                            case WeaponEffect.None:
                                break;
                        }

                        // Damage comes from the holder's DoDamage, not from this item's damage
                        // field.
                        Character currCharacter = currentCharacter.GetComponent<Character>();

                        enemyScript.TakeDamage(currCharacter.DoDamage());
                        // The combo grows only when the holder is tagged Character and is the
                        // current player.
                        if (currentCharacter.tag == "Character" && currentCharacter == gameManager.currentPlayerObject)
                            gameManager.currentPlayerScript.GetComboSystem().AddToChain();
                    }
                    else
                        Debug.Log("Hit enemy without enemy script attached");
                }
                else if (other.GetComponent<Boss>())
                {
                    // A Boss takes damage and counts toward the combo, but gets no status effects.
                    Boss bossScript = other.GetComponent<Boss>();
                    Character currCharacter = currentCharacter.GetComponent<Character>();

                    bossScript.TakeDamage(currCharacter.DoDamage());

                    if (currentCharacter.tag == "Character" && currentCharacter == gameManager.currentPlayerObject)
                        gameManager.currentPlayerScript.GetComboSystem().AddToChain();
                }
            }
        }
    }

    /// <summary>
    /// Must be set for the item to land hits; while it is null, neither hits nor trail changes
    /// happen.
    /// </summary>
    public void SetCurrentCharacter(GameObject character)
    {
        currentCharacter = character;
    }

    GameObject GetCurrentCharacter()
    {
        return currentCharacter;
    }
}
