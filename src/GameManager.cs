/*
 * Runs one level of a game with two characters. Start reads the scene, decides which of the melee
 * and ranged characters the user controls and which is AI, and pre-creates inactive pools of orbs,
 * projectiles, bombs and fire trails. Each frame Update refreshes the score and steps a SetUp,
 * Play, End state machine. PlayGame picks the nearest matching weapon for pickup with E, moves a
 * marker over the AI's target, handles the Space swap through PlayerSwitch and revives the AI when
 * a wave ends. End writes the kill tallies and points to a text file and loads scene 2.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Start dereferences both characters, their Character scripts and every pooled prefab without
/// checks, so these inspector references must be filled before it runs.
/// </summary>
public class GameManager : MonoBehaviour {

    /// <summary>
    /// Per-type kill counters; in this class they are only read, to form the first lines of the
    /// saved score file.
    /// </summary>
    public int gruntKills;
    public int archerKills;
    public int grenadierKills;
    public int tankyKills;
    public int gobbleIceKill;
    public int gobbleFireKill;
    public int gobbleLightningKill;

    /// <summary>
    /// Recomputed every frame in Update as enemyKillPoints plus bossKillPoints, so a value written
    /// here directly does not last past the next frame.
    /// </summary>
    public int currentScore;
    /// <summary>
    /// Start overwrites this with 10000, so the inspector value does not survive; each character's
    /// health fraction is multiplied by it for the end bonus.
    /// </summary>
    public int characterBonusMultiplier;
    public int enemyKillPoints;
    public int bossKillPoints;
    /// <summary>
    /// Set only in the End branch where a character survives; it and totalPoints are written to the
    /// score file.
    /// </summary>
    private int characterBonus;
    private int totalPoints;

    public GameObject gameAudioManagerObject;
    /// <summary>
    /// Cached from gameAudioManagerObject in Start and handed out by GetAudioManager.
    /// </summary>
    private GameplayAudioManager audioManagerScript;

    /// <summary>
    /// SetUp runs for one frame, Play repeats until a game-over test passes, and End saves the
    /// score and leaves the scene.
    /// </summary>
    public enum InGameStates {SetUp, Play, End};
    public InGameStates currentState;

    public GameObject HudGUIObject;
    public HudGUI HudGUIScript;

    public GameObject enemySpawnerObject;
    public EnemySpawner enemySpawnerScript;

    public GameObject pyramidPrefab;
    /// <summary>
    /// Instance of pyramidPrefab made in Start; PlayGame keeps it above the AI's current target and
    /// hides it otherwise.
    /// </summary>
    private GameObject selectionPyramid;
    public float selectionPyramidHeight = 10.0f;
    /// <summary>
    /// Fraction of healthLimit restored by RevivePlayer; 1.0 gives full health.
    /// </summary>
    public float percentHealOnRevive = 1.0f;

    public GameObject meleeCharacterObject;
    public Character meleeCharacterScript;
    public GameObject rangeCharacterObject;
    public Character rangeCharacterScript;
    /// <summary>
    /// The current player and current AI pairs always point at opposite characters once assigned;
    /// PlayerSwitch swaps all four fields together, and PlayGame and the End branch use them
    /// without null checks.
    /// </summary>
    public GameObject currentPlayerObject;
    public Character currentPlayerScript;
    public GameObject currentAIObject;
    public Character currentAIScript;

    public GameObject mainCameraObject;
    public GameCamera mainCameraScript;

    /// <summary>
    /// Read once, in SetUpGame, to decide whether the camera starts music.
    /// </summary>
    public bool isMusicEnabled;

	//###########SPAWNING EQUIPMENTS############
    public GameObject woodenSword;

	//Preset for the Wooden Sword-Element
	public GameObject fireWoodenSword;
	public GameObject lightningWoodenSword;
	public GameObject iceWoodenSword;
	//
	public GameObject healthOrbPrefab;
	public GameObject juiceOrbPrefab;
	
	/// <summary>
	/// Start instantiates this many inactive orbs of each kind into the lists below.
	/// </summary>
	public int numberOfHealthOrbs;
	public int numberOfJuiceOrbs;
	
	public System.Collections.Generic.List<GameObject> healthOrbs;
	public System.Collections.Generic.List<GameObject> juiceOrbs;
	
	public System.Collections.Generic.List<Orb> juiceOrbScripts;
	public System.Collections.Generic.List<Orb> healthOrbScripts;

    //####################PROJECTILE PREFABS----------------------------
    public GameObject magicBall1Prefab;
    public GameObject fireBall1Prefab;
    public GameObject iceBall1Prefab;
    public GameObject lightningBall1Prefab;

    public GameObject magicBall2Prefab;
    public GameObject fireBall2Prefab;
    public GameObject iceBall2Prefab;
    public GameObject lightningBall2Prefab;

    public GameObject magicBall3Prefab;
    public GameObject fireBall3Prefab;
    public GameObject iceBall3Prefab;
    public GameObject lightningBall3Prefab;

	public GameObject arrowPlayerPrefab;
	public GameObject arrowEnemyPrefab;

	public GameObject bombPrefab;
	public GameObject fireTrailPrefab;

    // Max Number
    public int numProjectiles;
	/// <summary>
	/// Pool sizes: numProjectiles sets the length of each of the twelve ball arrays and both arrow
	/// arrays, while numBombs and numFire set those of bombs and fireTrails.
	/// </summary>
	public int numBombs;
	public int numFire;

    //store array of gameobjects with corresponding tag
    public GameObject[] characters;
    /// <summary>
    /// Start fills items from the "Item" tag, but PlayGame refills it every frame with
    /// "Weapon"-tagged objects, each of which must carry an Item component; enemies and characters
    /// are also re-searched every Play frame.
    /// </summary>
    public GameObject[] enemies;
    public GameObject[] items;
    // Minimum distance of items from player
    public float minItemDistance;
    /// <summary>
    /// Running best distance during the weapon search; it starts at minItemDistance and is reset to
    /// it at the end of each frame that has a closeItem.
    /// </summary>
    public float smallestItemDistance;
    public GameObject closeItem;
    public float itemDistance; // Just to keep track of value
    /// <summary>
    /// Raised when the player picks up a weapon, the melee or ranged flag chosen by the player's
    /// class; nothing in this class lowers them.
    /// </summary>
    public bool dropFromSkyMelee;
    public bool dropFromSkyRange;
    public bool killCloud;

    //---------------------------PROJECTILE SCRIPTS AND ARRAYS---------------------------------
    //PRESET1
    public GameObject[] magicBalls1;
    /// <summary>
    /// Pools of inactive objects; each element is created in Start at the manager's position.
    /// </summary>
    public GameObject[] fireBalls1;
    public GameObject[] iceBalls1;
    public GameObject[] lightningBalls1;

    //PRESET2
    public GameObject[] magicBalls2;
    public GameObject[] fireBalls2;
    public GameObject[] iceBalls2;
    public GameObject[] lightningBalls2;

	//PRESET3
    public GameObject[] magicBalls3;
    public GameObject[] fireBalls3;
    public GameObject[] iceBalls3;
    public GameObject[] lightningBalls3;

	public GameObject[] playerArrows;
	public GameObject[] enemyArrows;

	public GameObject[] bombs;
	public GameObject[] fireTrails;

    //Shadow Ground
    public GameObject ground; //This should really be called "playGroundPlane", it is not an actual ground object.
    /// <summary>
    /// Start creates one instance of this prefab, inactive, with its particle system stopped, at
    /// the manager's position.
    /// </summary>
    public GameObject shadowProjectionPrefab;
    public GameObject shadowProjection;

    /// <summary>
    /// Recomputed every Play frame: true when any enemy has a Boss component, false when none do or
    /// there are no enemies.
    /// </summary>
    public bool bossInScene;

    //File Reading Location
    private string directory = Directory.GetCurrentDirectory();
    /// <summary>
    /// Joined to directory in Start and in End; Start creates the folder if it is absent so that
    /// File.CreateText in End only has to create the file.
    /// </summary>
    private string textFilePath = "\\Text\\";


    // Use this for initialization
    void Start () 
    {
        //set multiplier value for character bonus
        characterBonusMultiplier = 10000;

        // Setting Directory for File
        string location = directory + textFilePath;
        if (!Directory.Exists(location))
        {
            Directory.CreateDirectory(location);
        }

        //Setup Shadow Projection Object
        if (shadowProjectionPrefab)
        {
            shadowProjection = Instantiate(shadowProjectionPrefab) as GameObject;
            shadowProjection.SetActive(false);
            shadowProjection.particleSystem.Stop();
            shadowProjection.transform.position = transform.position;
        }

        //get gamePlay audio manager script component
        if (gameAudioManagerObject)
        {
            audioManagerScript = gameAudioManagerObject.GetComponent<GameplayAudioManager>();
        }

        if (pyramidPrefab)
        {
            // The pyramid starts hidden; PlayGame shows it only while the AI has a target.
            selectionPyramid = Instantiate(pyramidPrefab) as GameObject;
            selectionPyramid.SetActive(false);
        }

        // get enemies and items in scene
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        // These are snapshots of the scene at start; PlayGame searches again every frame.
        items = GameObject.FindGameObjectsWithTag("Item");

        //get enemySpawner script component
        if (enemySpawnerObject)
        {
            enemySpawnerScript = enemySpawnerObject.GetComponent<EnemySpawner>();
        }

        //get HudGUIScript script component
        if (HudGUIObject)
        {
            HudGUIScript = HudGUIObject.GetComponent<HudGUI>();
        }

        //get gameCamera script component
        mainCameraObject = GameObject.FindGameObjectWithTag("MainCamera");
        // The camera is found by tag with no null check, so the scene needs an object tagged
        // MainCamera that carries a GameCamera.
        mainCameraScript = mainCameraObject.GetComponent<GameCamera>();

		healthOrbs = new System.Collections.Generic.List<GameObject> (numberOfHealthOrbs);
		healthOrbScripts = new System.Collections.Generic.List<Orb> (numberOfHealthOrbs);
		juiceOrbs= new System.Collections.Generic.List<GameObject> (numberOfJuiceOrbs);
		juiceOrbScripts= new System.Collections.Generic.List<Orb> (numberOfJuiceOrbs);

        // Seeding the best distance with the pickup radius means the first search only accepts
        // weapons inside that radius.
        smallestItemDistance = minItemDistance;

		#region player and AI
			

		closeItem = null;	
		//set arrays related with characters
		
		if (meleeCharacterScript.togglePlayerAI == PlayerOrAI.Player)
		{
			// Whichever character is marked Player leads, and melee wins if both are; if neither
			// is, the current player and AI fields keep whatever the inspector gave them.
			currentPlayerObject = meleeCharacterObject;
			currentPlayerScript = meleeCharacterScript;
			currentAIObject = rangeCharacterObject;
			currentAIScript = rangeCharacterScript;
			//set behavior for range
			rangeCharacterScript.togglePlayerAI = PlayerOrAI.AI;
			// The other character is forced to AI and told which object is now the player, so it
			// knows whom to follow.
			rangeCharacterScript.PlayerCharacterChanged(currentPlayerObject);
		}
		else if (rangeCharacterScript.togglePlayerAI == PlayerOrAI.Player)	
		{
			currentPlayerObject = rangeCharacterObject;
			currentPlayerScript = rangeCharacterScript;	
			currentAIObject = meleeCharacterObject;
			currentAIScript = meleeCharacterScript;
			//set behavior for melee
			meleeCharacterScript.togglePlayerAI = PlayerOrAI.AI;
			meleeCharacterScript.PlayerCharacterChanged(currentPlayerObject);
		}
		#endregion
		#region Orbs and Projectiles

		// Orbs are created once and parked inactive until something activates them.
		for (int healthOrbCount = 0; healthOrbCount < numberOfHealthOrbs; healthOrbCount ++) {
			GameObject inactiveHealthOrb = Instantiate (healthOrbPrefab) as GameObject;
			inactiveHealthOrb.SetActive(false);
			healthOrbs.Add(inactiveHealthOrb);
		}
		
		for (int juiceOrbCount = 0; juiceOrbCount < numberOfJuiceOrbs; juiceOrbCount ++) {
			GameObject inactiveJuiceOrb = Instantiate (juiceOrbPrefab) as GameObject;
			inactiveJuiceOrb.SetActive(false);
			juiceOrbs.Add(inactiveJuiceOrb);
		}

        //set proj arrays containing game ojects
		playerArrows = new GameObject[numProjectiles];
		enemyArrows = new GameObject[numProjectiles];

		bombs = new GameObject[numBombs];

        // With numProjectiles at 20, the twelve ball arrays and two arrow arrays together hold 280
        // objects, before bombs, fire trails and orbs are counted.
        magicBalls1 = new GameObject[numProjectiles];
        fireBalls1 = new GameObject[numProjectiles];
        iceBalls1 = new GameObject[numProjectiles];
        lightningBalls1 = new GameObject[numProjectiles];

        magicBalls2 = new GameObject[numProjectiles];
        fireBalls2 = new GameObject[numProjectiles];
        iceBalls2 = new GameObject[numProjectiles];
        lightningBalls2 = new GameObject[numProjectiles];
		
		magicBalls3 = new GameObject[numProjectiles];
		fireBalls3 = new GameObject[numProjectiles];
		iceBalls3 = new GameObject[numProjectiles];
		lightningBalls3= new GameObject[numProjectiles];

		fireTrails = new GameObject[numFire];

        // creating pool of projectiles
        for (int i = 0; i < numProjectiles; i++)
        {
            // Each pooled object is made at the manager's position and switched off at once, so
            // nothing shows until something activates it.
            magicBalls1[i] = Instantiate(magicBall1Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            magicBalls1[i].SetActive(false);
        }

        // creating pool of projectiles
		for (int i = 0; i < numProjectiles; i++)
		{	
			fireBalls1[i] = Instantiate(fireBall1Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
			fireBalls1[i].SetActive(false);
		}

        // creating pool of projectiles
		for (int i = 0; i < numProjectiles; i++)
        {
			iceBalls1[i] = Instantiate(iceBall1Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
			iceBalls1[i].SetActive(false);
        }

        // creating pool of projectiles
        for (int i = 0; i < numProjectiles; i++)
        {
			lightningBalls1[i] = Instantiate(lightningBall1Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
			lightningBalls1[i].SetActive(false);
        }


        // creating pool of projectiles
        for (int i = 0; i < numProjectiles; i++)
        {
            magicBalls2[i] = Instantiate(magicBall2Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            magicBalls2[i].SetActive(false);
        }

        // creating pool of projectiles
        for (int i = 0; i < numProjectiles; i++)
        {	
            fireBalls2[i] = Instantiate(fireBall2Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            fireBalls2[i].SetActive(false);
        }

        // creating pool of projectiles
        for (int i = 0; i < numProjectiles; i++)
        {
            iceBalls2[i] = Instantiate(iceBall2Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            iceBalls2[i].SetActive(false);
        }

        // creating pool of projectiles
        for (int i = 0; i < numProjectiles; i++)
        {
            lightningBalls2[i] = Instantiate(lightningBall2Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            lightningBalls2[i].SetActive(false);
        }


        // creating pool of projectiles
        for (int i = 0; i < numProjectiles; i++)
        {
            magicBalls3[i] = Instantiate(magicBall3Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            magicBalls3[i].SetActive(false);
        }

        // creating pool of projectiles
        for (int i = 0; i < numProjectiles; i++)
        {	
            fireBalls3[i] = Instantiate(fireBall3Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            fireBalls3[i].SetActive(false);
        }

        // creating pool of projectiles
        for (int i = 0; i < numProjectiles; i++)
        {
            iceBalls3[i] = Instantiate(iceBall3Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            iceBalls3[i].SetActive(false);
        }

        // creating pool of projectiles
        for (int i = 0; i < numProjectiles; i++)
        {
            lightningBalls3[i] = Instantiate(lightningBall3Prefab, transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
            lightningBalls3[i].SetActive(false);
        }

		// Player and enemy arrows both use numProjectiles as their pool size.
		for (int i =0; i<numProjectiles; i++)
		{	
			playerArrows[i] = Instantiate(arrowPlayerPrefab,transform.position,new Quaternion(0,0,0,0)) as GameObject;
			playerArrows[i].SetActive(false);
		}

		for (int i =0; i<numProjectiles; i++)
		{	
			enemyArrows[i] = Instantiate(arrowEnemyPrefab,transform.position,new Quaternion(0,0,0,0)) as GameObject;
			enemyArrows[i].SetActive(false);
		}

		for (int i =0; i<numBombs; i++)
		{	
			bombs[i] = Instantiate(bombPrefab,transform.position,new Quaternion(0,0,0,0)) as GameObject;
			bombs[i].SetActive(false);
		}

		// Fire trails are pooled to numFire, the same way as the bombs above.
		for (int i =0; i<numFire; i++)
		{	
			fireTrails[i] = Instantiate(fireTrailPrefab,transform.position,new Quaternion(0,0,0,0)) as GameObject;
			fireTrails[i].SetActive(false);
		}

		#endregion
	}


    // Update is called once per frame
    void Update() 
    {
        // The score is recomputed first, so the End branch below saves this frame's points.
        currentScore = enemyKillPoints + bossKillPoints;
        //call to pause method on HudGUI Script component
        if (HudGUIScript)
        {
            // The HUD's pause is called every frame, whatever the state.
            HudGUIScript.pause();
        }

        //state machine
        switch (currentState)
        {
            // Each handler returns the next state, which is acted on from the next frame.
            case InGameStates.SetUp:
                currentState = SetUpGame();
                break;
            case InGameStates.Play:
                currentState = PlayGame();
                break;
            case InGameStates.End:
                // End is reached either when the final wave ends, with at least one character
                // alive, or when both are dead; only the first case earns a health bonus.
                if (!meleeCharacterScript.isDead || !rangeCharacterScript.isDead)
                {
                    //calculate healthpoint percentage to be put into method to get a health bonus
                    float CPHealth = (float)currentPlayerScript.healthPoints / currentPlayerScript.healthLimit;
                    float CAIHealth = (float)currentAIScript.healthPoints / currentAIScript.healthLimit;
                    // Each health fraction is multiplied by 10000 and the sum truncated: a player
                    // at 50 of 100 and an AI at 100 of 100 give 0.5*10000 + 1.0*10000 = 15000.
                    // Each healthLimit is expected to be nonzero.
                    characterBonus = (int)(CPHealth * characterBonusMultiplier + CAIHealth * characterBonusMultiplier);
                   
                    // With currentScore at 3200 and that bonus, totalPoints is 18200.
                    totalPoints = currentScore + characterBonus;

                    // score saving
                    string location = directory + textFilePath + "GameScore.txt";
                    // File.CreateText replaces any existing GameScore.txt, so only the latest
                    // game's tally is kept.
                    StreamWriter textFile = File.CreateText(location);
                    textFile.WriteLine("Grunt Kills: {0}", gruntKills);
                    textFile.WriteLine("Archer Kills: {0}", archerKills);
                    textFile.WriteLine("Grenadier Kills: {0}", grenadierKills);
                    textFile.WriteLine("Tanky Kills: {0}", tankyKills);
                    textFile.WriteLine("Gobble Ice Kills: {0}", gobbleIceKill);
                    textFile.WriteLine("Gobble Fire Kills: {0}", gobbleFireKill);
                    textFile.WriteLine("Gobble Lightning Kills: {0}", gobbleLightningKill);
                    textFile.WriteLine("Enemy Kill Points: {0}", enemyKillPoints);
                    textFile.WriteLine("Boss Kill Points: {0}", bossKillPoints);
                    textFile.WriteLine("End Bonus: {0}", characterBonus);
                    textFile.WriteLine("Total: {0}", totalPoints);
                    textFile.Close();

                    //go to menu
                    Application.LoadLevel(2);
                }
                else
                {
                    // No character survives, so no bonus is added; the End Bonus line writes
                    // characterBonus as it stands, since this branch does not set it.
                    totalPoints = currentScore;

                    // score saving
                    string location = directory + textFilePath + "GameScore.txt";
                    // Same file and the same line layout as the branch with a survivor.
                    StreamWriter textFile = File.CreateText(location);
                    textFile.WriteLine("Grunt Kills: {0}", gruntKills);
                    textFile.WriteLine("Archer Kills: {0}", archerKills);
                    textFile.WriteLine("Grenadier Kills: {0}", grenadierKills);
                    textFile.WriteLine("Tanky Kills: {0}", tankyKills);
                    textFile.WriteLine("Gobble Ice Kills: {0}", gobbleIceKill);
                    textFile.WriteLine("Gobble Fire Kills: {0}", gobbleFireKill);
                    textFile.WriteLine("Gobble Lightning Kills: {0}", gobbleLightningKill);
                    textFile.WriteLine("Enemy Kill Points: {0}", enemyKillPoints);
                    textFile.WriteLine("Boss Kill Points: {0}", bossKillPoints);
                    textFile.WriteLine("End Bonus: {0}", characterBonus);
                    textFile.WriteLine("Total: {0}", totalPoints);
                    textFile.Close();

                    //go to menu
                    Application.LoadLevel(2);
                }

                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Runs once: points the camera at the current player, starts music when enabled and moves on
    /// to Play.
    /// </summary>
    private InGameStates SetUpGame()
    {
        mainCameraScript.SetCurrentPlayer(currentPlayerObject);
        if (isMusicEnabled)
        {
            mainCameraScript.StartMusic();
        }
        return InGameStates.Play;
    }

    /// <summary>
    /// Each Play frame runs these steps in order: refresh the tagged lists, search for a weapon and
    /// handle pickup, update the pyramid, check for game over and a swap, then handle the end of a
    /// wave. A later step can override the nextState set by an earlier one.
    /// </summary>
    private InGameStates PlayGame()
    {
        #region Item Swap
        //Find Characters
        characters = GameObject.FindGameObjectsWithTag("Character");
        //Find enemies
        enemies = GameObject.FindGameObjectsWithTag("Enemy");

		// bossInScene ends true as soon as any enemy has a Boss component, and false with no enemies.
		bossInScene = false;
		// The loop stops at the first Boss it finds.
		foreach (GameObject enemy in enemies)
		{
            if(enemy.GetComponent<Boss>())
            {
                bossInScene = true;
                break;
            }
        }

        // Find items
        items = GameObject.FindGameObjectsWithTag("Weapon");

        // Keeps the nearest weapon on the ground within minItemDistance whose class matches the
        // player's class. With minItemDistance at 3, matching weapons at 2.5 and 1.2 leave the one
        // at 1.2 in closeItem. The test against smallestItemDistance is strict, so a weapon
        // exactly at minItemDistance is not chosen. If none qualifies, the closeItem from an
        // earlier frame is kept and rechecked below.
        for (int i = 0, len = items.Length; i < len; i++)
        {
            itemDistance =
                Vector3.Distance(currentPlayerObject.transform.position, items[i].transform.position);
            // Only weapons lying on the ground count; carried ones are skipped.
            if (items[i].GetComponent<Item>().isOnGround)
            {
                // Use item on ground if close enough
                if (itemDistance <= minItemDistance && itemDistance < smallestItemDistance)
                {
                    //check the class of both character and weapon and determine what is on what
                    //code wont allow EQUIPMENT mismatch
                    if (((items[i].GetComponent<Item>().currentWeaponClass == WeaponClass.Melee) && (currentPlayerScript.currentCharacterClass == PlayerClass.Melee))
                        || ((items[i].GetComponent<Item>().currentWeaponClass == WeaponClass.Range) && (currentPlayerScript.currentCharacterClass == PlayerClass.Range)))
                    {
                        closeItem = items[i];
                        smallestItemDistance = itemDistance;
                    }
                }
            }
        }

        // Draw line
        if (closeItem)
        {
            
            // Distance is recomputed because closeItem may come from an earlier frame and the
            // player may have moved since.
            itemDistance =
                Vector3.Distance(currentPlayerObject.transform.position, closeItem.transform.position);

            // Distance is rechecked here; out of range, isOnItem is set false and closeItem cleared.
            if (itemDistance <= minItemDistance)
            {

                Debug.DrawLine(currentPlayerObject.transform.position, 
                    closeItem.transform.position,
                    Color.yellow);
                // Set true on every frame the candidate stays in range.
                currentPlayerScript.isOnItem = true;

                // Pickup order matters: the equipment script swaps first, then the item learns its
                // new owner so projectiles spawn from the player, then it is marked as carried so
                // the next search ignores it.
                if (Input.GetKeyDown(KeyCode.E))
                {
                    //call the item swap method on gameManagers equipment manager script
                    currentPlayerScript.currentEquipScript.SwapEquipment(closeItem);

                    //make sure the projectiles spawn at the character with the new equipment
                    closeItem.GetComponent<Item>().SetCurrentCharacter(currentPlayerObject);

                    // Add to character
                    currentPlayerScript.currentWeapon = closeItem;

                    // Turn off on ground
                    closeItem.GetComponent<Item>().isOnGround = false;

                    // Set close item to null to start new search
                    closeItem = null;

                    //call to determine which preset is on
                    if (currentPlayerScript.currentCharacterClass == PlayerClass.Melee)
                    {
                        //drop from sky
                        dropFromSkyMelee = true;
                    }
                    else
                    {
                        // A ranged pickup also re-runs the preset switch so the new weapon's
                        // preset is usable at once.
                        dropFromSkyRange = true;

                        //set the auto preset pattern feature to allow immediate access to new preset choice
                        currentPlayerScript.SwitchRangePreset();
                    }
                }
            }
            else
            {
                Debug.DrawLine(currentPlayerObject.transform.position, 
                    closeItem.transform.position,
                    Color.red);
                currentPlayerScript.isOnItem = false;
                // Clearing closeItem lets the next frame search from scratch.
                closeItem = null;
            }

            // Reset smallest item distance to min, hack to remove changing in visual tree select
            smallestItemDistance = minItemDistance;
        }
        #endregion
        #region Selection Pyramid
        // This needs currentAIScript to be set; the pyramid is shown only while the AI has a
        // target.
        if (selectionPyramid)
        {
            if (currentAIScript.currentPlayerTarget)
            {
                if (!selectionPyramid.activeSelf)
                {
                    selectionPyramid.SetActive(true);
                }

                // The pyramid follows the target, raised by selectionPyramidHeight: a target at y
                // 0 with a height of 10 puts it at y 10.
                Vector3 newPos = currentAIScript.currentPlayerTarget.transform.position;
                newPos.y += selectionPyramidHeight;
                selectionPyramid.transform.position = newPos;
            }
            else
            {
                if (selectionPyramid.activeSelf)
                {
                    selectionPyramid.SetActive(false);
                }
            }
            
        }
        #endregion
        // Starts as the current state, Play; the checks below may change it to End.
        InGameStates nextState = currentState;

        // is game over
        if (!meleeCharacterScript.isDead || !rangeCharacterScript.isDead)
        {
            // Space swaps characters only when both are alive; with one dead, pressing it just
            // clears closeItem.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Set close item to null to start new search
                closeItem = null;

                if (!meleeCharacterScript.isDead && !rangeCharacterScript.isDead)
                {
                    PlayerSwitch();
                }
            }
        }
        else
        {
            nextState = InGameStates.End;
        }

        if (meleeCharacterScript.isDead && rangeCharacterScript.isDead)
        {
            nextState = InGameStates.End;
        }

        #region Revive AI
        // Wave handling runs only when there is a spawner with an active wave.
        if (enemySpawnerScript)
        {

            if (enemySpawnerScript.activeWave != null)
            {
                switch (enemySpawnerScript.activeWave.waveState)
                {
                    case SpawnState.clockOut:
                        break;
                    case SpawnState.coolDown:
                        break;
                    case SpawnState.end:
                        // When a wave ends, wave number 9 finishes the game; after any other wave
                        // a dead AI is revived. This runs on every frame the wave stays ended, but
                        // isDead is false after the first revival, so the AI is revived once. The
                        // character the user controls is never revived here.
                        if (enemySpawnerScript.activeWaveNum == 9)
                        {
                            //its the final wave, game has been completed
                            nextState = InGameStates.End;
                        }
                        else if (currentAIScript.isDead)
                        {
                            RevivePlayer(currentAIObject);
                        }

                        
                        break;
                    case SpawnState.spawn:
                        break;
                    case SpawnState.start:
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        // An End returned here is acted on by Update on the next frame.
        return nextState;

    }

    //Player switch method
    public void PlayerSwitch()
    {
        // hasSwap is set even when the current player matches neither character, in which case
        // nothing else changes.
        HudGUIScript.hasSwap = true;
        // Order: the new player is switched to Player and given no one to follow, the old player
        // becomes AI in FollowPlayer, the four references are swapped, and only then is the new AI
        // told whom to follow, so it receives the new player object.
        if (meleeCharacterObject == currentPlayerObject)
        {
            rangeCharacterScript.togglePlayerAI = PlayerOrAI.Player;
            rangeCharacterScript.PlayerCharacterChanged(null);
            meleeCharacterScript.togglePlayerAI = PlayerOrAI.AI;
            meleeCharacterScript.currentStateAI = AIStates.FollowPlayer;

            currentPlayerObject = rangeCharacterObject;
            currentPlayerScript = rangeCharacterScript;
            currentAIObject = meleeCharacterObject;
            currentAIScript = meleeCharacterScript;

            meleeCharacterScript.PlayerCharacterChanged(currentPlayerObject);
            mainCameraScript.SetCurrentPlayer(currentPlayerObject);
            // Both targets are cleared so that neither character keeps a target chosen under its
            // old role.
            currentPlayerScript.currentPlayerTarget = null;
            currentAIScript.currentPlayerTarget = null;
        }
        else if (rangeCharacterObject == currentPlayerObject)
        {
            meleeCharacterScript.togglePlayerAI = PlayerOrAI.Player;
            meleeCharacterScript.PlayerCharacterChanged(null);
            rangeCharacterScript.togglePlayerAI = PlayerOrAI.AI;
            rangeCharacterScript.currentStateAI = AIStates.FollowPlayer;

            currentPlayerObject = meleeCharacterObject;
            currentPlayerScript = meleeCharacterScript;
            currentAIObject = rangeCharacterObject;
            currentAIScript = rangeCharacterScript;

            rangeCharacterScript.PlayerCharacterChanged(currentPlayerObject);
            mainCameraScript.SetCurrentPlayer(currentPlayerObject);
            currentPlayerScript.currentPlayerTarget = null;
            currentAIScript.currentPlayerTarget = null;
        }
    }

    //###################################GUI DISPLAYS####################################
    void OnGUI()
    {
        if (closeItem)
        {
            // The box is drawn at 47% of screen width and 80% of screen height, 300 by 50 pixels,
            // whenever a pickup candidate exists.
            GUI.Label(new Rect(Screen.width * 0.47f, 
                Screen.height * 0.8f,
                300, 50), "Press E to pick up : \n" + closeItem.name, "box");
        }
    }

    //######################REVIVAL METHOD###################
    public void RevivePlayer(GameObject player)
    {
        // The object passed in must carry a Character component.
        Character target = player.GetComponent<Character>();
        target.isDead = false;
        // Health is set to percentHealOnRevive times healthLimit, truncated: 0.5 of 120 gives 60.
        target.healthPoints = (int)(percentHealOnRevive * target.healthLimit);
    }

    /// <summary>
    /// Returns null when no audio manager object was assigned or when it has no
    /// GameplayAudioManager.
    /// </summary>
    public GameplayAudioManager GetAudioManager()
    {
        return audioManagerScript;
    }

}
