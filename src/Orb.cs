/*
 * Runs a pickup orb that sits on a child object, while its parent carries the rigidbody and does
 * the moving. Start zeroes whichever amount the orb type doesn't give. Update looks within
 * radiusCheck for the current player, then steers the parent toward that player. On touching a
 * Character, the orb is turned off together with its parent and parked at the Game Manager's
 * position for reuse. Only the current player gets healing, juice, HUD flags and the absorb sound.
 */
using UnityEngine;

public enum OrbType { Both, Health, SheldonJuice };

public class Orb : MonoBehaviour
{
    public OrbType currentOrbType;
    public int healAmount = 1;
    public int juiceRefillAmount = 1;

    public float lifeSpan = 5.0f;
    private float lifeSpanReset;

    /// <summary>
    /// The player being chased. Null means the orb is still searching, and it is cleared whenever
    /// the orb is put away, so a reused orb searches again.
    /// </summary>
    public GameObject flyToPlayer;
    public float radiusCheck = 3.0f;
    public bool destroy;

    public float flyToPlayerSpeed = 1.0f;
    /// <summary>
    /// An absolute height that replaces the target's y, so the orb heads for a fixed height rather
    /// than the player's own.
    /// </summary>
    public float plusALittleUp = 1.0f;
    private GameManager gameManagerScript;

    // Use this for initialization
    void Start()
    {
        gameManagerScript = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();
        switch (currentOrbType)
        {
            // Both keeps the healing amount and the refill amount.
            case OrbType.Both:
                break;
            case OrbType.Health:
                juiceRefillAmount = 0;
                break;
            case OrbType.SheldonJuice:
                healAmount = 0;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //If there is no target yet, look for the current player within range
        if (flyToPlayer == null)
        {
            // Only the current player is accepted; other characters in range are skipped.
            Collider[] cols = Physics.OverlapSphere(transform.position, radiusCheck);
            foreach (Collider c in cols)
            {
                if (c.tag == "Character")
                {
                    if (c.gameObject == gameManagerScript.currentPlayerObject)
                    {
                        flyToPlayer = c.gameObject;
                        break;
                    }
                }
            }
        }

        //Moves towards the player that has it
        if (flyToPlayer)
        {
            Vector3 target = flyToPlayer.transform.position;
            // The parent faces the player's real position before the target height is replaced.
            transform.parent.transform.LookAt(target);
            target.y = plusALittleUp;
            Vector3 force = target - transform.parent.transform.position;
            Vector3 normalisedforce = force.normalized * flyToPlayerSpeed;
            // The force is the desired velocity minus the current velocity, rounded per axis, so
            // differences below half a unit give no force. Example: a desired (3, 0, 0) with a
            // velocity of (2.7, 0, 0) gives 0.3, which rounds to 0.
            Vector3 acceleration = normalisedforce - transform.parent.rigidbody.velocity;
            acceleration.x = Mathf.Round(acceleration.x);
            acceleration.z = Mathf.Round(acceleration.z);
            acceleration.y = Mathf.Round(acceleration.y);
            // Far away, the orb is pushed; within 1.5 units of the raised target it stops and
            // moves straight toward the player's position by up to 0.5 units per frame.
            if (Vector3.Distance(target, transform.parent.transform.position) > 1.5f)
            {
                transform.parent.rigidbody.AddForce(acceleration);
            }
            else
            {
                transform.parent.rigidbody.velocity = Vector3.zero;
                transform.parent.transform.position = Vector3.MoveTowards(transform.parent.position, flyToPlayer.transform.position, 0.5f);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Character")
        {
            if (other.gameObject == gameManagerScript.currentPlayerObject)
            {
                switch (currentOrbType)
                {
                    case OrbType.Both:
                        // Refills as a juice orb does, then heals and is pooled as a health orb.
                        if (gameManagerScript.currentPlayerScript.healthPoints > 0 && gameManagerScript.currentPlayerScript.GetCurrentWeapon() != null &&
                            !gameManagerScript.currentPlayerScript.GetCurrentWeapon().GetComponent<Item>().isDepleted)
                        {
                            // The refill needs a living player holding a weapon that isn't
                            // depleted; Item then caps the juice at its activation threshold.
                            gameManagerScript.currentPlayerScript.GetCurrentWeapon().GetComponent<Item>().currentJuice += juiceRefillAmount;
                        }
                        goto case OrbType.Health;
                    case OrbType.Health:
                        // Healing needs the player to be alive; healthPoints isn't capped here.
                        if (gameManagerScript.currentPlayerScript.healthPoints > 0)
                        {
                            gameManagerScript.currentPlayerScript.healthPoints += healAmount;
                            if (gameManagerScript.HudGUIScript)
                            {
                                // The first orb sets doOnce and isOrbed; another orb arriving
                                // while isOrbed is still set raises isOrbedD instead.
                                if (!gameManagerScript.HudGUIScript.isOrbed)
                                {
                                    gameManagerScript.HudGUIScript.doOnce = true;
                                    gameManagerScript.HudGUIScript.isOrbed = true;
                                }
                                else
                                {
                                    gameManagerScript.HudGUIScript.isOrbedD = true;
                                }

                                // The healing number is placed at the centre of the screen.
                                int x = (int)(gameManagerScript.HudGUIScript.scrWidth * 0.5f);
                                int y = (int)(gameManagerScript.HudGUIScript.scrHeight * 0.5f);
                                gameManagerScript.HudGUIScript.setDTxt(x, y, HudGUI.dTType.plyHeal, healAmount);

                            }
                        }

                        //set fly to player to null for the next time the collider is on
                        flyToPlayer = null;

                        //turn the orb off and move it away from view
                        gameObject.SetActive(false);
                        transform.parent.gameObject.SetActive(false);
                        transform.parent.position = gameManagerScript.transform.position;
                        if (gameManagerScript.GetAudioManager())
                        {
                            gameManagerScript.GetAudioManager().PlayOrbAbsorb();
                        }
                        break;
                    case OrbType.SheldonJuice:
                        // The orb is used up and put away whether or not the refill was allowed,
                        // and also when the player holds no weapon.
                        if (gameManagerScript.currentPlayerScript.GetCurrentWeapon() != null)
                        {
                            if (gameManagerScript.currentPlayerScript.healthPoints > 0 &&
                                !gameManagerScript.currentPlayerScript.GetCurrentWeapon().GetComponent<Item>().isDepleted)
                            {
                                gameManagerScript.currentPlayerScript.GetCurrentWeapon().GetComponent<Item>().currentJuice += juiceRefillAmount;
                                if (!gameManagerScript.HudGUIScript.isOrbed)
                                {
                                    gameManagerScript.HudGUIScript.doOnce = true;
                                    gameManagerScript.HudGUIScript.isOrbed = true;
                                }
                                else
                                {
                                    gameManagerScript.HudGUIScript.isOrbedD = true;
                                }
                            }
                            //set fly to player to null for the next time the collider is on
                            flyToPlayer = null;

                            //turn the orb off and move it away from view
                            gameObject.SetActive(false);
                            transform.parent.gameObject.SetActive(false);
                            transform.parent.position = gameManagerScript.transform.position;
                            if (gameManagerScript.GetAudioManager())
                            {
                                gameManagerScript.GetAudioManager().PlayOrbAbsorb();
                            }
                        }
                        else
                        {
                            flyToPlayer = null;

                            //turn the orb off and move it away from view
                            gameObject.SetActive(false);
                            transform.parent.gameObject.SetActive(false);
                            transform.parent.position = gameManagerScript.transform.position;
                            if (gameManagerScript.GetAudioManager())
                            {
                                gameManagerScript.GetAudioManager().PlayOrbAbsorb();
                            }
                        }
                        break;
                }
            }
            else
            {
                //set fly to player to null for the next time the collider is on
                flyToPlayer = null;

                //turn the orb off and move it away from view
                gameObject.SetActive(false);
                // A Character that isn't the current player still uses the orb up, with no effect
                // and no sound.
                transform.parent.gameObject.SetActive(false);
                transform.parent.position = gameManagerScript.transform.position;
            }
        }
    }
    public void StartDestroy()
    {
        destroy = true;
    }
}
