/*
 * Draws the game's heads-up display with Unity's immediate-mode GUI, and runs its tutorial and
 * pause flow. Each Update copies health, heat and juice from the GameManager's current player and
 * AI scripts, turns them into 0..1 scales and on-screen rects, ages the floating-number pool,
 * advances the timed tutorial and counts down the banner timers. Each OnGUI then draws from that
 * shared state in a fixed back-to-front order. Tutorial steps and panel buttons raise the
 * makePaused and makePaused2 flags, which pause() turns into a time-scale toggle. Start must run
 * before the first Update, because it finds the GameManager and enemy spawner by tag and allocates
 * the popup pool.
 */
using UnityEngine;

/// <summary>
/// Tutorial steps. Move through health follow tutClock in the listed order, while orbs, juice and
/// juiceready are raised by events; paused means no step panel is chosen, and pauseOnGUI picks the
/// panel text from the current value.
/// </summary>
public enum tutSate { none, paused, move, pickWeapon, attack1, swapPlayer, pickWeapon2, attack2, heat, health, orbs, juice, juiceready };

//Class HudGUI
//handles all gui
public class HudGUI : MonoBehaviour {

    /// <summary>
    /// Stays true until Enter is pressed at the start prompt in killCloudOnGUI; while it is false
    /// that prompt is not drawn.
    /// </summary>
    public bool isOnCloud = true;

    // resolution multipliers
    public float widthMulti;
    public float heightMulti;
    public int buildHeight;
    public int buildWidth;

    //rects for the gui bars
    private Rect lifeBarRect;
    /// <summary>
    /// Drawn under lifeBarRect with the width from healthLagScale, so after damage a strip of the
    /// lag texture shows to the right of the live fill and shrinks as the lag catches up.
    /// </summary>
    private Rect lifeBarLagRect; // hud health bar
    private Rect lifeBarBackgroundRect;

    private Rect aiLifeBarRect; // health ai teammate
    private Rect aiLifeBarBackgroundRect;

    private Rect juiceBarRect; //weapon juiceness
    private Rect weaponHeatBarRect; 
    /// <summary>
    /// Shares its origin with weaponHeatBarRect and is drawn after it; its width is either zero or
    /// the full 242 pixels, so an overheat covers the whole heat bar.
    /// </summary>
    private Rect weaponHeatedBarRect;
    private Rect weaponBarBackgroundRect;

    /// <summary>
    /// Rect for the centre rating panel; OnGUIBars recomputes it on every draw.
    /// </summary>
    private Rect centRect;

    /// <summary>
    /// Width of the player health background frame; the fill inside it is 388 pixels at full
    /// health.
    /// </summary>
    private float lifeBarWidth = 550f;
    /// <summary>
    /// Width of the teammate background frame; the teammate fill is 242 pixels at full health.
    /// </summary>
    private float aiLifeBarWidth = 200f;

    // pre connect textures on canvas
    public Texture2D lifeBarBackground;
    public Texture2D lifeBar; // for actual health and teammate health
    public Texture2D lifeBarLag; // for actual health and teammate health

    public Texture2D weaponBarBackground; // ranged with juice
    public Texture2D weaponBarBackground1; // melee with juice
    public Texture2D weaponBarBackground2; // melee without juice
    public Texture2D weaponBarBackground3; // ranged without juice
    /// <summary>
    /// Chosen at the end of each UpdateBars from the four variants above, by which character is
    /// current and whether its weapon uses juice.
    /// </summary>
    private Texture2D currentWeaponBarBackground;

    public Texture2D weaponHeatBar;
    public Texture2D weaponJuiceBar;
    public Texture2D weaponHeatedBar;

    public Texture2D elmNone;
    public Texture2D elmFire;
    public Texture2D elmIce;
    public Texture2D elmLig;

    public Texture2D cent;
    //variables to hold bar scale as [0 1] values
    public float healthScale;
    /// <summary>
    /// Trails healthScale downward by 0.005 per frame and jumps straight up to it on a heal.
    /// </summary>
    public float healthLagScale;

    public float aiHealthScale;

    public float juiceScale;
    public float heatScale;
    /// <summary>
    /// Only ever 0 or 1, taken from the player's overheat flag.
    /// </summary>
    public float heatedScale;

    // varaibles for backgorund bar
    public float playX;
    public float playY;
    public float play1X;
    public float play1Y;

    //references to the game manager and enemy spawner
    public GameManager GMScript;
    public GameObject GM;
    public EnemySpawner ESScript;
    public GameObject ES;

    //stat variables
    //gets all variables from gamemangaer and the current player
    //uses these variables to set bars and text displays
    private float maxHealth;
    private float health;

    private float aiMaxHealth;
    private float aiHealth;

    public float heat;
    private float maxHeat;

    private float juice;
    private float maxJuice;

    //width
    public float scrWidth;
    public float scrHeight;

    //various temp vars
    private bool isRangeChar;
    private bool usesJuice;
    /// <summary>
    /// Element of the equipped melee item, as an int cast of its currentWeaponEffect. OnGUIBars
    /// compares it with MagicType values, and 0 draws the no-element icon; it is refreshed only
    /// while isRangeChar is false.
    /// </summary>
    private int weaponElem;


    //public specs for textdisplays
    public GUIStyle font;
    public GUIStyle fontDmg;
    public GUIStyle fontPlyDmg;
    public GUIStyle fontPlyHeal;
    public GUIStyle fontPlyJui;
    public GUIStyle fontUI;

    //public textures for textdisplays
    public Texture2D dmgBcg;
    public Texture2D plyDmgBcg;

    /// <summary>
    /// Assigned in Start, so the last HudGUI to start is the one other scripts reach through it.
    /// </summary>
    public static HudGUI instance;

    /// <summary>
    /// Banner flags. Setting one centres its text on screen until its matching timer below runs
    /// out, after which ShowStateUpdate clears the flag.
    /// </summary>
    public bool isSurvive;
    public bool isKilled;
    public bool isCooldown;
    public bool isNewWave;
    public bool isYouDied;
    public bool isAllyDied;
    public bool isJuiced;

    /// <summary>
    /// Per-banner countdowns in seconds, each reset to 3 when its banner expires; setting a flag
    /// again while its banner is showing does not restart the count.
    /// </summary>
    public float survive = 3f;
    public float killed = 3f;
    public float cooldown = 3f;
    public float newWave = 3f;
    public float youDied = 3f;
    public float allyDied = 3f;
    public float juiced = 3f;

    float pauseX;
    float pauseY;
    float pauseWidth;
    float pauseHeight;
    /// <summary>
    /// Fraction of the screen that each pause panel covers in each dimension; 0.5 gives a centred
    /// panel half the width and half the height.
    /// </summary>
    public float sizePause; // [0 1]
    /// <summary>
    /// Mirrors whether pause() last set Time.timeScale to 0.
    /// </summary>
    public bool isPaused;
    /// <summary>
    /// Requests read by pause(): makePaused toggles only while tips are on, makePaused2 toggles
    /// regardless, and pause() clears both whenever it toggles.
    /// </summary>
    public bool makePaused;
    public bool makePaused2;
    //
    // times for hints (tutorial splash text)
    //
    int timeHasMoved = 5;
    
    int timePickup = 15;
    
    float timeattack1 = 15.2f;
    int timeswap = 18;
    
    int timePickup2 = 21;
    float timeattack2 = 21.2f;
    int timeheat = 22;
    int timehealth = 24;
    
    int timeOrb = 60; 
    int timeJuiceW = 70; 
    int timeJuiceR = 80;


    //tut
    public bool isTutorialOn;
    /// <summary>
    /// Current tutorial step, which selects the panel that pauseOnGUI draws.
    /// </summary>
    public tutSate tutorialState;
    public tutSate promptState;

    /// <summary>
    /// Set when the current step's action is seen; the next tutUpdate returns the state to paused
    /// and skips that frame's clock advance.
    /// </summary>
    public bool tutSatisfied;
    /// <summary>
    /// Lets each prompt raise makePaused only once. Steps set it true again when they finish or
    /// rewind, so the next prompt can pause the game.
    /// </summary>
    public bool doOnce;

    /// <summary>
    /// Progress flags read by tutUpdate; within this class only isJuiceW is set (by OnGUIBars), and
    /// only hasSwap is cleared (by tutUpdate).
    /// </summary>
    public bool hasMoved;
    public bool hasAttack1;
    public bool hasSwap;
    public bool hasAttack2;
    public bool isOrbed;
    public bool isJuiceW;
    public bool isJuiceR;

    /// <summary>
    /// Done markers; once one is set, its prompt is not raised again.
    /// </summary>
    public bool isOrbedD;
    public bool isJuiceWD;
    public bool isJuiceRD;

    public bool test;
    /// <summary>
    /// Tutorial timeline in seconds of scaled time. It advances only on frames where no step is
    /// being marked satisfied, and once it passes 30 (while still below 40) it is held at 30.
    /// </summary>
    public float tutClock;

    //
    //Dmg text rise abouve hit
    //
    public dTxt[] dTxtPool;

    /// <summary>
    /// Copied from the pool length in each dTxtUpdate, so it reflects any growth.
    /// </summary>
    public int dTxtPoolSize;

    // display types
    // none
    // damage - red flying txt above enemy
    // healing - opposite for player damage and healing
    // joiuce/time boost  -blue flying txt above player
    public enum dTType
    {
        /// <summary>
        /// Selects the motion path, background texture and text style that dTxtOnGUI gives a popup;
        /// a slot of type none is never drawn.
        /// </summary>
        none,
        dmg,
        plyDmg,
        plyHeal,
        plyJui,
    }

    // struct for a dmg tst value
    // store posX, posY, txt, txtStyle, isActive
    // x num of these can be created in an array. dmgTxt[] dmgTxtPool
    // activated in single func called setDmgtxt
    // dmg popsup over enemy and floats out of existce upwards and to the r or l
    // pos, direction and speed, overall duration is stored in array
    // these are all looped through in display func using duration as an iterater
    public struct dTxt
    {
        /// <summary>
        /// Each slot is a value type, so the pool is changed in place through the array index;
        /// copying an element into a local and editing that would leave the pool untouched.
        /// </summary>
        public GUIStyle dFont;

        public float x;
        public float y;

        /// <summary>
        /// Whole number drawn as the popup text.
        /// </summary>
        public int display;

        public dTType type;

        public bool isActive;
        /// <summary>
        /// Remaining life in seconds, counted from 1 down to 0 by dTxtUpdate; dTxtOnGUI turns 1 -
        /// duration into the distance the popup has travelled.
        /// </summary>
        public float duration;
    };

    // create the strucs for pool
    // also give the array a value
    void startDTxt()
    {
        // Called from Start, so every slot is inactive with a full one-second life before any
        // popup is placed.
        dTxtPool = new dTxt[50];
        for (int x = 0; x < dTxtPool.Length; x++)
        {
            dTxtPool[x].x = 0;
            dTxtPool[x].y = 0;
            dTxtPool[x].display = 0;
            dTxtPool[x].dFont = font;

            dTxtPool[x].isActive = false;
            dTxtPool[x].duration = 1f;
        }
    }

    // func called to set seomthng into the dmg txt pool
    public void setDTxt(int x, int y, dTType type, int amount)
    {
        // Takes the first inactive slot in index order, and setting i to the length ends the loop
        // after that one placement. The reused slot's duration is already 1, because dTxtUpdate
        // restores it when a slot expires. Example: with slots 0 and 1 active and slot 2 free, the
        // popup goes into slot 2.
        bool placed = false;
        // if theres space in the array
        for (int i = 0; i < dTxtPool.Length; i++)
        {
            if (dTxtPool[i].isActive == false)
            {
                dTxtPool[i].x = x;
                dTxtPool[i].y = y;
                dTxtPool[i].display = amount;
                dTxtPool[i].dFont = font;
                dTxtPool[i].isActive = true;
                dTxtPool[i].type = type;
                placed = true;
                i = dTxtPool.Length;
                // i = end func
            }
        }
        // else create a new area for this
        if(placed == false)
        {
            // All slots are busy: Array.Resize copies the old slots into an array one longer, and
            // the new last slot takes the popup, so a burst of 60 live popups leaves a pool of 60.
            Debug.Log("added ned popup txtx to pool");
            int newSize = dTxtPool.Length + 1;
            System.Array.Resize(ref dTxtPool, newSize);
           
            dTxtPool[newSize-1].x = x;
            dTxtPool[newSize-1].y = y;
            dTxtPool[newSize-1].display = amount;
            dTxtPool[newSize-1].dFont = font;
            dTxtPool[newSize-1].isActive = true;
            dTxtPool[newSize-1].type = type;
            dTxtPool[newSize-1].duration = 1f;
            placed = true;
        }
    }
    //on GUI part for the dmagepopups
    //takes from the array of struct values
    // on gui works on the values for every acvtive struct
    // pos x, y are changed based off duration

    void dTxtOnGUI()
    {
        // Positions are recomputed from duration on every GUI pass rather than stored, so a
        // popup's motion depends only on how long its slot has been alive.
        float progress = 0f;
        float arcOffset = 0f;
        float tmpX = 0f;
        float tmpY = 0f;
        if(dTxtPool != null)
        {
            //  (1- dur)* 150)
            //  0.02 x (x * (x-150f))
            for (int i = 0; i < dTxtPool.Length; i++)
            {
                if (dTxtPool[i].isActive == true)
                {
                    if(dTxtPool[i].type == dTType.dmg)
                    {
                        // Enemy damage moves right by progress and follows a parabola in y. At
                        // duration 0.5, progress is 75 and arcOffset = 0.02 * 75 * (75 - 150) =
                        // -112.5, the highest point at 112.5 pixels above the hit; at progress 150
                        // it would be back at the starting height.
                        progress = (1-dTxtPool[i].duration) * 150f ;
                        arcOffset = (0.02f * (progress * (progress - 150f)));
                        tmpX = dTxtPool[i].x + progress;
                        tmpY = dTxtPool[i].y + arcOffset;
                        Rect tmpR = new Rect(tmpX , tmpY, 20, 20);
                        Rect tmpR1 = new Rect(tmpX - 4.2f, tmpY - 6f, 35, 37);
                         
                        // Drawn only while progress is under 80, that is while duration is above
                        // about 0.467, so the number vanishes just after the top of its arc.
                        if (progress < 80)
                        {
                            GUI.Label(tmpR1, dmgBcg);
                            GUI.Label(tmpR, dTxtPool[i].display.ToString(), fontDmg);
                        }
                    }
                    else if (dTxtPool[i].type == dTType.plyDmg)
                    {
                        // Player damage rises straight up at 100 pixels per second of life with x
                        // fixed; at duration 0.25 it sits 75 pixels above its start.
                        progress = (1 - dTxtPool[i].duration) * 100f;
                        arcOffset = (0.04f * (progress * (progress - 100f)));
                        tmpX = dTxtPool[i].x;
                        tmpY = dTxtPool[i].y - progress;
                        Rect tmpR = new Rect(tmpX, tmpY , 20, 20);
                        Rect tmpR1 = new Rect(tmpX - 4.2f, tmpY - 6f, 37, 39);
                        GUI.Label(tmpR1, plyDmgBcg);
                        GUI.Label(tmpR, dTxtPool[i].display.ToString(), fontPlyDmg);
                    }
                    else if (dTxtPool[i].type == dTType.plyHeal)
                    {
                        // Healing uses the same straight rise as player damage, with the
                        // enemy-damage background and its own text style.
                        progress = (1 - dTxtPool[i].duration) * 100f;
                        tmpX = dTxtPool[i].x;
                        tmpY = dTxtPool[i].y - progress;
                        Rect tmpR = new Rect(tmpX, tmpY , 20, 20);
                        Rect tmpR1 = new Rect(tmpX - 4.2f, tmpY - 6f, 35, 37);
                        GUI.Label(tmpR1, dmgBcg);
                        GUI.Label(tmpR, dTxtPool[i].display.ToString(), fontPlyHeal);
                       
                    }
                    else if (dTxtPool[i].type == dTType.plyJui)
                    {
                        // Juice popups rise the same way and differ only in text style.
                        progress = (1 - dTxtPool[i].duration) * 100f;
                        tmpX = dTxtPool[i].x;
                        tmpY = dTxtPool[i].y - progress;
                        Rect tmpR = new Rect(tmpX , tmpY , 20, 20);
                        Rect tmpR1 = new Rect(tmpX - 4.2f, tmpY - 6f, 35, 37);
                        GUI.Label(tmpR1, dmgBcg);
                        GUI.Label(tmpR, dTxtPool[i].display.ToString(), fontPlyJui);
                    }
                }
            }
        }
    }

    // func for dmg txt movement, consistency and counts
    // called every frame
    void dTxtUpdate()
    {
        // Runs in Update, so popups age in scaled time and freeze while the game is paused. A slot
        // whose duration reaches 0 is cleared and given back a duration of 1, ready for setDTxt to
        // reuse.
        if(dTxtPool != null)
        {
            dTxtPoolSize = dTxtPool.Length;
            for (int x = 0; x < dTxtPoolSize; x++)
            {
                if (dTxtPool[x].isActive == true)
                {
                    dTxtPool[x].duration -= Time.deltaTime;
                    if (dTxtPool[x].duration <= 0)
                    {
                        dTxtPool[x].x = 0;
                        dTxtPool[x].y = 0;
                        dTxtPool[x].display = 0;
                        dTxtPool[x].dFont = font;

                        dTxtPool[x].isActive = false;
                        dTxtPool[x].duration = 1f;
                    }
                }
            }
        }
        else
        {
            return;
        }
    }

    //start bars for hud
    //sets initial variables for the bars
    void StartBars()
    {
        // Full health bars with empty juice and heat until the first UpdateBars overwrites them
        // from the game scripts.
        healthScale = 1.0f;
        aiHealthScale = 1.0f;
        juiceScale = 0.0f;
        heatScale = 0.0f;
    }

    //ongui code for the hud bars
    void OnGUIBars()
    {

        // Draw order sets the layering: the lag strip first, then the live health fill over it,
        // the teammate fill, and the background frame last on top of all three.
        GUI.DrawTexture(lifeBarLagRect, lifeBarLag);
        GUI.DrawTexture(lifeBarRect, lifeBar);
        GUI.DrawTexture(aiLifeBarRect, lifeBar);

        GUI.DrawTexture(lifeBarBackgroundRect, lifeBarBackground);

        // The health text sits 110 pixels right and 10 down inside the background frame, and shows
        // the raw float values.
        Rect healthLabelRect = new Rect(lifeBarBackgroundRect.x + 110 , lifeBarBackgroundRect.y + 10, lifeBarBackgroundRect.width, lifeBarBackgroundRect.height);
        GUI.Label(healthLabelRect, "HP: " + health + "/" + maxHealth, fontUI);
        // ai health
        Rect aiHealthLabelRect = new Rect(aiLifeBarBackgroundRect.x + 99, aiLifeBarBackgroundRect.y + 70 , aiLifeBarBackgroundRect.width, aiLifeBarBackgroundRect.height);
        GUI.Label(aiHealthLabelRect, "Ai HP: " + aiHealth + "/" + aiMaxHealth, fontUI);


        //juice bar
        weaponBarBackgroundRect.width = 375;
        weaponBarBackgroundRect.height = 375 * heightMulti;

        weaponHeatBarRect.width = 242 * heatScale;
        weaponHeatBarRect.height = 17 * heightMulti;
        weaponHeatedBarRect.width = 242 * heatedScale;
        weaponHeatedBarRect.height = 17 * heightMulti;


        //numbs for bar
        juiceBarRect.height = 213 * juiceScale * heightMulti;
        juiceBarRect.width = 32;

        GUI.DrawTexture(juiceBarRect, weaponJuiceBar);


        // Heat bars appear only for the ranged character; the panel background is drawn after the
        // fills, so its frame sits over them.
        if (isRangeChar)
        {
            GUI.DrawTexture(weaponHeatBarRect, weaponHeatBar);
            GUI.DrawTexture(weaponHeatedBarRect, weaponHeatedBar);
        }


        GUI.DrawTexture(weaponBarBackgroundRect, currentWeaponBarBackground);
       
        // Maps the equipped Item's weapon type to a display label; when the weapon has no Item
        // component, no label is drawn.
        Rect weaponNameRect = new Rect(weaponBarBackgroundRect.x + 73, weaponBarBackgroundRect.y + 47, 1000, 100);
        if(GMScript.currentPlayerScript.currentWeapon)
        {
            Item item;
            if (GMScript.currentPlayerScript.currentWeapon.GetComponent<Item>())
            {
                item = GMScript.currentPlayerScript.currentWeapon.GetComponent<Item>();
                if(item.currentWeaponType == WeaponType.Sword)
                {
                    GUI.Label(weaponNameRect, "Sword", fontUI);
                }
                else if (item.currentWeaponType == WeaponType.Hammer)
                {
                    GUI.Label(weaponNameRect, "Hammer", fontUI);
                }
                else if (item.currentWeaponType == WeaponType.Axe)
                {
                    GUI.Label(weaponNameRect, "Axe", fontUI);
                }
                else if (item.currentWeaponType == WeaponType.MagicWeapon1)
                {
                    GUI.Label(weaponNameRect, "Short Wand", fontUI);
                }
                else if (item.currentWeaponType == WeaponType.MagicWeapon2)
                {
                    GUI.Label(weaponNameRect, "Ranged Rod", fontUI);
                }
                else if (item.currentWeaponType == WeaponType.MagicWeapon3)
                {
                    GUI.Label(weaponNameRect, "Long Staff", fontUI);
                }
                else
                {
                    GUI.Label(weaponNameRect, "No Weapon", fontUI);
                }
            }
        }
        else
        {
            GUI.Label(weaponNameRect, "No Weapon");
        }
        

        // Draws the element icon over the weapon panel, taken from the player's current magic type
        // for the ranged character and from weaponElem for melee. Any element other than none sets
        // isJuiceW and doOnce the first time it shows, and tutUpdate turns that into the juice
        // prompt.
        if (isRangeChar)
        {
            if(GMScript.currentPlayerScript.currentMagicType == MagicType.None)
            {
                GUI.DrawTexture(weaponBarBackgroundRect, elmNone);

            }
            else if (GMScript.currentPlayerScript.currentMagicType == MagicType.Fire)
            {
                if(isJuiceW != true)
                {
                    doOnce = true;
                    isJuiceW = true;
                }
                GUI.DrawTexture(weaponBarBackgroundRect, elmFire);
            }
            else if (GMScript.currentPlayerScript.currentMagicType == MagicType.Ice)
            {
                if (isJuiceW != true)
                {
                    doOnce = true;
                    isJuiceW = true;
                }
                GUI.DrawTexture(weaponBarBackgroundRect, elmIce);
            }
            else if (GMScript.currentPlayerScript.currentMagicType == MagicType.Lightning)
            {
                if (isJuiceW != true)
                {
                    doOnce = true;
                    isJuiceW = true;
                }
                GUI.DrawTexture(weaponBarBackgroundRect, elmLig);
            }

        }
        else if(!isRangeChar)
        {
            //melee element comes from the equipped item

            if(weaponElem == 0)
            {
                GUI.DrawTexture(weaponBarBackgroundRect, elmNone);

            }
            else if (weaponElem == (int)MagicType.Fire)
            {
                if (isJuiceW != true)
                {
                    doOnce = true;
                    isJuiceW = true;
                }
                GUI.DrawTexture(weaponBarBackgroundRect, elmFire);
            }
            else if (weaponElem == (int)MagicType.Lightning)
            {
                if (isJuiceW != true)
                {
                    doOnce = true;
                    isJuiceW = true;
                }
                GUI.DrawTexture(weaponBarBackgroundRect, elmIce);
            }
            else if (weaponElem == (int)MagicType.Ice)
            {
                if (isJuiceW != true)
                {
                    doOnce = true;
                    isJuiceW = true;
                }
                GUI.DrawTexture(weaponBarBackgroundRect, elmLig);
            }
        }
        // rating centre
        centRect.y = -23;
        centRect.width = 283;
        centRect.x = ((scrWidth * 0.5f) - (centRect.width * 0.25f));
        centRect.height = 156 * heightMulti;
        GUI.DrawTexture(centRect, cent);

        // enemnies : / wave : 

        if(ESScript.curSpawnType == SpawnType.EnemyTypeSurvival)
        {
            // Spawn info sits one line every 25 pixels from y = 34. activeWaveNum counts from
            // zero, so the first of five waves shows as 1/5.
            Rect tempRect4 = new Rect((scrWidth * 0.5f), 34, centRect.width, centRect.height);
            GUI.Label(tempRect4, "Enemies : " + ESScript.totalEnem + "/" + ESScript.activeWave.numOfTotal, fontUI );
        
            Rect tempRect5 = new Rect((scrWidth * 0.5f), 59, centRect.width, centRect.height);
            GUI.Label(tempRect5, "wave : " + (ESScript.activeWaveNum + 1) + "/" + ESScript.Waves.Length, fontUI);

            Rect tempRect6 = new Rect((scrWidth * 0.5f), 84, centRect.width, centRect.height);
            GUI.Label(tempRect6, "Score : " + GMScript.currentScore, fontUI);
         }
        

        if (ESScript.curSpawnType == SpawnType.TimedWaves)
        {
            Rect tempRect4 = new Rect((scrWidth * 0.5f), 34, centRect.width, centRect.height);
            GUI.Label(tempRect4, "Enemies : " + ESScript.totalEnem + "/" + ESScript.activeWave.numOfTotal, fontUI);
        
            Rect tempRect5 = new Rect((scrWidth * 0.5f), 59, centRect.width, centRect.height);
            GUI.Label(tempRect5, "Wave : " + (ESScript.activeWaveNum + 1) + "/" + ESScript.Waves.Length, fontUI);
            
            Rect tempRect6 = new Rect((scrWidth * 0.5f), 84, centRect.width, centRect.height);
            // Timed waves add the spawner clock, cut to whole seconds, before the score.
            GUI.Label(tempRect6, "Time : " + (int)ESScript.clock, fontUI);
            
            Rect tempRect7 = new Rect((scrWidth * 0.5f), 109, centRect.width, centRect.height);
            GUI.Label(tempRect7, "Score : " + GMScript.currentScore, fontUI);
         }
        
    }

    /// <summary>
    /// Runs first in Update. It copies the player's and AI's stats only while GMScript is set,
    /// converts them to scales, picks the weapon background, and sets the rect positions and sizes
    /// that OnGUIBars draws.
    /// </summary>
    void UpdateBars()
    {

        if (GMScript)
        {
            health = GMScript.currentPlayerScript.healthPoints;
            aiHealth = GMScript.currentAIScript.healthPoints;

            maxHealth = GMScript.currentPlayerScript.healthLimit;
            aiMaxHealth = GMScript.currentAIScript.healthLimit;

            heat = GMScript.currentPlayerScript.rangeAttackHeat;
            maxHeat = GMScript.currentPlayerScript.currentRangeAttackOverHeatLimit;

            
            // Juice and its activation threshold come from the equipped Item. With no weapon,
            // maxJuice goes to 0, which turns the juice bar off below. The melee element is read
            // only while isRangeChar is false, a value last set at the end of the previous call.
            if (GMScript.currentPlayerScript.currentWeapon)
            {
                if (GMScript.currentPlayerScript.currentWeapon.GetComponent<Item>())
                {
                    var tempItem = GMScript.currentPlayerScript.currentWeapon.GetComponent<Item>();
                    juice = GMScript.currentPlayerScript.currentWeapon.GetComponent<Item>().currentJuice;
                    maxJuice = GMScript.currentPlayerScript.currentWeapon.GetComponent<Item>().juiceToActivate;
                    if (!isRangeChar)
                    {
                        weaponElem = (int)tempItem.currentWeaponEffect;
                    }
                }
            }
            else
            {
                maxJuice = 0;
            }
        }

        // Compared against last frame's healthScale, since healthScale is recomputed only below.
        // At 0.005 per frame, a drop from 1.0 to 0.5 takes 100 frames to catch up, while a heal
        // snaps the lag up at once.
        if (healthLagScale > healthScale)
        {
            healthLagScale -= 0.005f;
        }

        if (healthLagScale < healthScale)
        {
            healthLagScale = healthScale;
        }

        if (health <= 0)
        {
            healthScale = 0;
        }
        else if (health > 0)
        {
            // The *100 and /100 cancel, leaving health / maxHealth: 75 of 150 gives 0.5, a
            // 194-pixel fill out of 388.
            healthScale = (health * 100 / maxHealth) / 100;
        }


        if (aiHealth <= 0)
        {
            aiHealthScale = 0;
        }
        if (aiHealth > 0)
        {
            aiHealthScale = (aiHealth * 100 / aiMaxHealth) / 100;
        }


        // A maxJuice of zero or less marks the weapon as not using juice and empties the bar.
        if (maxJuice > 0)
        {
            usesJuice = true;
        }
        else
        {
            usesJuice = false;
            juiceScale = 0;
        }


        // Uses the isRangeChar left by the previous call. The scale is heat / maxHeat: 30 of 120
        // gives 0.25, a 60.5-pixel heat bar.
        if (isRangeChar)
        {
            if (heat <= 0)
            {
                heatScale = 0;
            }
            else if (heat > 0)
            {
                heatScale = ((heat * 100 / maxHeat ) / 100);
            }

            if (!GMScript.currentPlayerScript.isOverheat)
            {
                heatedScale = 0;
            }
            else if (GMScript.currentPlayerScript.isOverheat)
            {
                heatedScale = 1;
            }
        }

        // Needs both values positive; juice 5 of 20 gives 0.25.
        if (juice > 0 && maxJuice > 0)
        {
            juiceScale = (juice * 100 / maxJuice ) / 100;
        }
        else
        {
            juiceScale = 0;
        }

        // Picks one of four backgrounds from the current character and whether its weapon uses
        // juice, and sets isRangeChar, which the heat, element and tutorial code read. If the
        // current player matches neither character script, both keep their old values.
        if(GMScript)
            if (GMScript.currentPlayerScript == GMScript.rangeCharacterScript && usesJuice == true){
                currentWeaponBarBackground = weaponBarBackground;
                isRangeChar = true;
            }else if (GMScript.currentPlayerScript == GMScript.meleeCharacterScript && usesJuice == true){
                currentWeaponBarBackground = weaponBarBackground1;
                isRangeChar = false;
            }else if (GMScript.currentPlayerScript == GMScript.meleeCharacterScript && usesJuice == false){
                currentWeaponBarBackground = weaponBarBackground2;
                isRangeChar = false;
            }else if (GMScript.currentPlayerScript == GMScript.rangeCharacterScript && usesJuice == false){
                currentWeaponBarBackground = weaponBarBackground3;
                isRangeChar = true;
            }

        // Anchors the 375-pixel weapon panel to the top-right corner, with the heat bars 40 right
        // and 88 down inside it and the juice bar 300 right and 104 down. scrWidth here is last
        // frame's value, because Update reads the screen size after this call.
        weaponBarBackgroundRect.x = scrWidth - 375;
        weaponBarBackgroundRect.y = 0;

        weaponHeatBarRect.x = weaponBarBackgroundRect.x + 40;
        weaponHeatBarRect.y = weaponBarBackgroundRect.y + 88;

        weaponHeatedBarRect.x = weaponBarBackgroundRect.x + 40;
        weaponHeatedBarRect.y = weaponBarBackgroundRect.y + 88;

        juiceBarRect.x = weaponBarBackgroundRect.x + 300;
        juiceBarRect.y = weaponBarBackgroundRect.y + 104;


        //JUST HP BAR
        lifeBarRect.width = 388f * healthScale;
        // The health fill and the lag strip share the origin (105, 36), so the lag strip shows
        // only where it is wider.
        lifeBarRect.x = 105;
        lifeBarRect.y = 36;
        lifeBarRect.width = 388f * healthScale;
        lifeBarRect.height = 40 * heightMulti;

        //JUST HP BAR
        lifeBarLagRect.x = 105;
        lifeBarLagRect.y = 36;
        lifeBarLagRect.width = 388f * healthLagScale;
        lifeBarLagRect.height = 40 * heightMulti;


        lifeBarBackgroundRect.width = lifeBarWidth;
        lifeBarBackgroundRect.height = 120 * heightMulti;

        //AKA TEAMMATE BAR X & Y FEILD ASSIGNMENTS
        aiLifeBarRect.x = 88;
        // The teammate fill sits at (88, 85), and its background frame at (1.5, 30).
        aiLifeBarRect.y = 85;


        aiLifeBarBackgroundRect.x = 1.5f;
        aiLifeBarBackgroundRect.y = 30;

        //AKA TEAMMATE BAR
        aiLifeBarRect.width = 242f * aiHealthScale;
        aiLifeBarRect.height = 18 * heightMulti;
        //BACKGROUND TEAMMATE BAR
        aiLifeBarBackgroundRect.width = aiLifeBarWidth;
        aiLifeBarBackgroundRect.height = 20 * heightMulti;
    }
    void killCloudOnGUI()
    {
        // Shows the start prompt once both drop flags on the GameManager are true and tutClock
        // passes 25 (one second after the health prompt time) with tips on, or 0 with tips off.
        // Enter sets GMScript.killCloud and clears isOnCloud, so the prompt stops unless isOnCloud
        // is set again.
        if (isOnCloud == true)
        {
            int promptTime = timehealth + 1;
            if(isTutorialOn == false)
            {
                promptTime = 0;
            }
            if (GMScript.dropFromSkyMelee == true && GMScript.dropFromSkyRange == true && tutClock > promptTime)
            {
                //if enter is pressed
                GUI.Label(new Rect((scrWidth * 0.5f) - 100 , scrHeight - 200 , 200, 22), "Press Enter to Start Game", "box");
                // OnGUI can run several times in one frame while GetKeyDown stays true for that
                // whole frame, so these assignments may repeat, to the same effect.
                if (Input.GetKeyDown(KeyCode.Return))
                {
                    GMScript.killCloud = true;
                    isOnCloud = false;
                }
            }
        }
    }
    void ShowStateUpdate()
    {
        // Counts down each active banner with scaled time, so banners hold still during a pause;
        // reaching 0 clears the flag and restores the 3-second timer.
        if (isSurvive == true)
        {
            survive -= Time.deltaTime;
            if (survive <= 0)
            {
                isSurvive = false;
                survive = 3f;
            }
        }

        if (isKilled == true)
        {
            killed -= Time.deltaTime;
            if (killed <= 0)
            {
                isKilled = false;
                killed = 3f;
            }
        }

        if (isCooldown == true)
        {
            cooldown -= Time.deltaTime;
            if (cooldown <= 0)
            {
                isCooldown = false;
                cooldown = 3f;
            }

        }

        if (isNewWave == true)
        {
            newWave -= Time.deltaTime;
            if (newWave <= 0)
            {
                isNewWave = false;
                newWave = 3f;
            }
        }
        if (isYouDied == true)
        {
            youDied -= Time.deltaTime;
            if (youDied <= 0)
            {
                isYouDied = false;
                youDied = 3f;
            }
        }
        if (isAllyDied == true)
        {
            allyDied -= Time.deltaTime;
            if (allyDied <= 0)
            {
                isAllyDied = false;
                allyDied = 3f;
            }
        }

        if (isJuiced == true)
        {
            juiced -= Time.deltaTime;
            if (juiced <= 0)
            {
                isJuiced = false;
                juiced = 3f;
            }
        }
    }
    void ShowStateOnGUI()
    {
        // All banners share one 500x50 rect centred on screen, at (710, 515) on 1920x1080, so
        // flags set together draw their texts over each other, with later ones on top.
        int bannerWidth = 500;
        int bannerHeight = 50;

        if (isSurvive == true)
        {
            GUI.Label(new Rect(scrWidth * 0.5f - bannerWidth * 0.5f, scrHeight * 0.5f - bannerHeight * 0.5f, bannerWidth, bannerHeight), "Boss Wave!", font);

        }


        if (isKilled == true)
        {
            GUI.Label(new Rect(scrWidth * 0.5f - bannerWidth * 0.5f, scrHeight * 0.5f - bannerHeight * 0.5f, bannerWidth, bannerHeight), "Boss Killed", font);

        }

        if (isCooldown == true)
        {
            GUI.Label(new Rect(scrWidth * 0.5f - bannerWidth * 0.5f, scrHeight * 0.5f - bannerHeight * 0.5f, bannerWidth, bannerHeight), " Wave End", font);

        }

        if (isNewWave == true)
        {
            GUI.Label(new Rect(scrWidth * 0.5f - bannerWidth * 0.5f, scrHeight * 0.5f - bannerHeight * 0.5f, bannerWidth, bannerHeight), " Wave Start", font);

        }
        if (isYouDied == true)
        {
            GUI.Label(new Rect(scrWidth * 0.5f - bannerWidth * 0.5f, scrHeight * 0.5f - bannerHeight * 0.5f, bannerWidth, bannerHeight), "You Died!", font);

        }
        if (isAllyDied == true)
        {
            GUI.Label(new Rect(scrWidth * 0.5f - bannerWidth * 0.5f, scrHeight * 0.5f - bannerHeight * 0.5f, bannerWidth, bannerHeight), "Ally Died", font);

        }

        if (isJuiced == true)
        {
            GUI.Label(new Rect(scrWidth * 0.5f - bannerWidth * 0.5f, scrHeight * 0.5f - bannerHeight * 0.5f, bannerWidth, bannerHeight), "Juiced Up!", font);

        }
    }
    void Start()
    {
        // Fixes the build size and publishes instance, then finds the GameManager and EnemySpawner
        // by tag; if no object carries a tag, GM or ES is null and the following GetComponent call
        // fails. It ends by setting up bars, the pool and the tutorial, leaving the paused state
        // with tips on.
        isOnCloud = true;
        scrWidth = 0;
        scrHeight = 0;
        buildHeight = 1080;
        buildWidth = 1920;
        instance = this;
        GM = GameObject.FindGameObjectWithTag("Game Manager");
        GMScript = GM.GetComponent<GameManager>();
        ES = GameObject.FindGameObjectWithTag("EnemySpawnManager");
        ESScript = ES.GetComponent<EnemySpawner>();

        StartBars();
        startDTxt();

        startTut();
        isTutorialOn = true;
        tutorialState = tutSate.paused;
    }

    void startTut()
    {
        // Start overwrites this none state with paused right after; doOnce starts true so the
        // first prompt can pause the game.
        tutorialState = tutSate.none;
        doOnce = true;

    }

    public void setTut(tutSate newState)
    {
        // Sets only the step, so doOnce, tutSatisfied and the clock keep their values.
        tutorialState = newState;
        
    }

    void tutUpdate()
    {
        //each of the if statemetns checks to see an action is done
        // item is picked up but not ready, done
        // item and ready -- tutorial done

        if(tutSatisfied == true)
        {
            // Consuming the satisfied flag returns to paused and skips the clock advance for this
            // frame.
            tutorialState = tutSate.paused;
            tutSatisfied = false;
        }
        else
        {
            //tuT CLOCK 
            tutClock += Time.deltaTime;
        }
        

        //if player is at spot and hasnt moved -- move prompt
        if (hasMoved == false && tutClock > timeHasMoved)
        {
            
            // Move prompt at 5 seconds. If the player still has not moved by 15 with this prompt
            // up, the check below drops the clock to 4, and the prompt returns a second later with
            // another pause.
            if(doOnce == true)
            {
                makePaused = true;
                doOnce = false;
            }
            

            setTut(tutSate.move);
            tutSatisfied = false;
        }
        else if (hasMoved == true && tutorialState == tutSate.move)
        {
            //the tutorial is done
            tutSatisfied = true;
            doOnce = true;
        }
        if (hasMoved == false && tutorialState == tutSate.move && tutClock > timePickup)
        {
            tutClock = timeHasMoved - 1;
            doOnce = true;
        }


        if (hasMoved == true)
        {
            // Once the player has moved, the clock is never below the move time.
            if(tutClock < timeHasMoved) tutClock = timeHasMoved;
        }

        // pick up weapon prompt
        if (GMScript.dropFromSkyMelee == false && tutClock > timePickup && hasSwap == false && isRangeChar == false)
        {
            
            // Weapon pickup prompt for the melee character at 15 while dropFromSkyMelee is false.
            // Lingering past 15.2 rewinds the clock to 12; because the prompt is set before that
            // check, both can happen in the same call.
            if(doOnce == true)
            {
                makePaused = true;
                doOnce = false;
            }

            setTut(tutSate.pickWeapon);
            tutSatisfied = false;
        }


        else if (GMScript.dropFromSkyMelee == true && tutorialState == tutSate.pickWeapon && isRangeChar == false)
        {
            tutSatisfied = true;
            doOnce = true;
        }

        if (GMScript.dropFromSkyMelee == false && (tutorialState == tutSate.pickWeapon) && isRangeChar == false && tutClock > timeattack1)
        {
            tutClock = timePickup - 3;
            doOnce = true;
        }

        if (GMScript.dropFromSkyMelee == true )
        { if(isRangeChar == false )
            {
                // Once dropFromSkyMelee is true on the melee character, the clock is at least 15.
                if(tutClock < timePickup) tutClock = timePickup;
                }}

        if (hasAttack1 == false && tutClock > timeattack1 && hasSwap == false && isRangeChar == false)
        {
           
            // Attack prompt at 15.2 for melee before any swap; still no attack past 16 rewinds the
            // clock to 13.2.
            if(doOnce == true)
            {
                makePaused = true;
                doOnce = false;
            }

            setTut(tutSate.attack1);
            tutSatisfied = false;
        }

        else if (hasAttack1 == true && tutorialState == tutSate.attack1 && hasSwap == false && isRangeChar == false)
        {
            tutSatisfied = true;
            doOnce = true;
        }

        if (hasAttack1 == false && (tutorialState == tutSate.attack1) && hasSwap == false && isRangeChar == false && tutClock > timeswap - 2)
        {
            
            tutClock = timeattack1 - 2;
            doOnce = true;
        }

        if (hasAttack1 == true && hasSwap == false)
        { if(GMScript.dropFromSkyMelee == true )
            {
                if (isRangeChar == false)
                {
                    if (tutClock < timeattack1) tutClock = timeattack1;
                }
            }}

        
        // swap player prompt
        if (hasSwap == false && tutClock > timeswap)
        {
           
            // Swap prompt at 18 for either character, and lingering past 21 rewinds the clock to
            // 17. After a swap, the clock is pushed to 18 if dropFromSkyMelee is true, otherwise
            // to 15, so the pickup prompt can come back.
            if(doOnce == true)
            {
                makePaused = true;
                doOnce = false;
            }

            setTut(tutSate.swapPlayer);
            tutSatisfied = false;
        }
        else if (hasSwap == true)
        {

            if (tutorialState == tutSate.swapPlayer)
            {
                tutSatisfied = true;
                doOnce = true;
            }
            
            if (GMScript.dropFromSkyMelee == true)
            {
                if (tutClock < timeswap) tutClock = timeswap;
            }
            else
            {
                if (tutClock < timePickup) tutClock = timePickup;
            }


        }

        //if not swapped and the prompt ran too long, bump the clock back
        if (hasSwap == false && (tutorialState == tutSate.swapPlayer) && tutClock > timePickup2)
        {
            tutClock = timeswap - 1;
            doOnce = true;
        }


        //PART 2
        //pickup new weapon for the ranged character
        if (GMScript.dropFromSkyRange == false && tutClock > timePickup2 && hasSwap == true && isRangeChar == true)
        {
            
            // Part two repeats part one for the ranged character after a swap: wand pickup at 21,
            // rewound to 18 past 21.2.
            if(doOnce == true)
            {
                makePaused = true;
                doOnce = false;
            }
            setTut(tutSate.pickWeapon2);
            tutSatisfied = false;
        }

        else if (GMScript.dropFromSkyRange == true && tutorialState == tutSate.pickWeapon2 && hasSwap == true && isRangeChar == true)
        {
            tutSatisfied = true;
            doOnce = true;
        }

        if (GMScript.dropFromSkyRange == false && (tutorialState == tutSate.pickWeapon2) && hasSwap == true && isRangeChar == true && tutClock > timeattack2)
        {
            tutClock = timePickup2 - 3;
            doOnce = true;
        }

        if (GMScript.dropFromSkyRange == true )
        { if(isRangeChar == true)
            {
                if(hasAttack1 == true)
                {
                    // With dropFromSkyRange true on the ranged character, the clock is pushed to
                    // 21 if the melee attack was done, otherwise to 18 so the swap prompt is
                    // reached.
                    if (tutClock < timePickup2) tutClock = timePickup2;
                        }


                else if(hasAttack1 == false)
                    {
                    if (tutClock < timeswap) tutClock = timeswap;
                }
            }}

        //attack 2 prompt
        if (hasAttack2 == false && tutClock > timeattack2 && hasSwap == true && isRangeChar == true)
        {
            
            // Ranged attack prompt at 21.2; lingering past 24 rewinds the clock to 20.2.
            if(doOnce == true)
            {
                makePaused = true;
                doOnce = false;
            }

            setTut(tutSate.attack2);
            tutSatisfied = false;
        }

        else if (hasAttack2 == true && tutorialState == tutSate.attack2 && hasSwap == true && isRangeChar == true)
        {
            tutSatisfied = true;
            doOnce = true;
        }

        if (hasAttack2 == false && (tutorialState == tutSate.attack2 ) && hasSwap == true && isRangeChar == true && tutClock > timehealth)
        {
            tutClock = timeattack2 - 1;
            doOnce = true;
        }

        //heat meter prompt
        if (tutClock > timeheat && tutClock < timehealth && hasAttack2 == true)
        {
            
            // The heat prompt appears only between 22 and 24, and only after the ranged attack.
            if(doOnce == true)
            {
                makePaused = true;
                doOnce = false;
            }

            setTut(tutSate.heat);
        }
        //health prompt
        if (tutClock > timehealth && tutClock < 30)
        {
            // Between 24 and 30 the heat step becomes the health step; doOnce is set first so that
            // this switch pauses the game.
            if (tutorialState == tutSate.heat)
            {
                doOnce = true;
                
                setTut(tutSate.health);
            }
            if (doOnce == true)
            {
                makePaused = true;
                doOnce = false;
            }
        }

        //melee weapon was lost after swapping

        if (GMScript.dropFromSkyMelee == false && hasSwap == true)
        {
            // If dropFromSkyMelee goes back to false after a swap, the swap is undone and a clock
            // past 18 goes back to 16, so the melee prompts run again.
            hasSwap = false;

            if (tutClock > timeswap)
             {
                tutClock = timeswap - 2;
            }
            
        }

        if (tutClock > 30 && tutClock < 40)
        {
            // Ends the timed part: each frame the clock is put back to 30 and the state to paused,
            // so the timed prompts above are no longer raised.
            tutClock = 30;
            tutorialState = tutSate.paused;
        }

        //player got juice
        if(isJuiceW == true && isJuiceWD == false)
        {
            // The juice, orb and juice-ready prompts follow events rather than the clock. The
            // juice and juice-ready blocks set their done flags so they run once, and juice-ready
            // is checked only when the orb prompt is not raised.
            if(doOnce == true)
                {
                    makePaused = true;
                    doOnce = false;

                }
         
            setTut(tutSate.juice);
            isJuiceWD = true;
        }

        if(isOrbed == true && isOrbedD == false)
        {
            if(doOnce == true)
                {
                    makePaused = true;
                    doOnce = false;
                    
                }
            setTut(tutSate.orbs);
        }
        else if(isJuiceR == true && isJuiceRD == false)
        {
            if(doOnce == true)
                {
                    makePaused = true;
                    doOnce = false;

                }
            setTut(tutSate.juiceready);
            isJuiceRD = true;
        }


    }

    public void pause()
    {
        // Because && binds tighter than ||, this reads as P, or a tutorial request with tips on,
        // or Escape, or makePaused2. Each hit toggles between timeScale 0 with audio paused and
        // timeScale 1. fixedDeltaTime is set to 0.02 times the new scale, so it is 0 while paused
        // and 0.02 after.
        if (Input.GetKeyDown(KeyCode.P) || (makePaused == true && isTutorialOn == true || Input.GetKeyDown(KeyCode.Escape) || makePaused2 == true))
        {
  
            if (isPaused == true)
            {
                isPaused = false;
                Time.timeScale = 1;
                AudioListener.pause = false;
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
            }
            else
            {
                isPaused = true;
                Time.timeScale = 0;
                AudioListener.pause = true;
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
            }

            // Requests are cleared only when a toggle happens; with tips off, a raised makePaused
            // stays set until P, Escape or makePaused2 causes one.
            if (makePaused == true) //for the tutorial
            {
                makePaused = false;
            }

             if (makePaused2 == true) //for the tutorial
            {
                makePaused2 = false;
            }
        }
        

    }

    void pauseOnGUI()
    {
        // inset centres the panel: sizePause 0.5 gives inset 0.25, so on 1920x1080 the panel sits
        // at (480, 270) and is 960 by 540, with the tips toggle and buttons along its bottom edge.
        float inset = 0.5f - (sizePause * 0.5f);
        if (isPaused == true)
        {
            pauseX = scrWidth * inset;
            pauseY = scrHeight * inset;

            pauseWidth = scrWidth * sizePause;
            pauseHeight = scrHeight * sizePause;

            // A full-screen box over everything drawn earlier in this OnGUI.
            GUI.Label(new Rect(0, 0, scrWidth, scrHeight), " ", "box");
            GUI.Label(new Rect(scrWidth * 0.5f - 50, 10, scrWidth, scrHeight), "Pause", font);

            // On the plain pause panel, Esc raises makePaused2, which resumes the game even with
            // tips off.
            if (tutorialState == tutSate.paused)
            {
                GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Pause", "box");
                isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.35f, pauseHeight), isTutorialOn, "Tips and instructions");

                //esc
                if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                {
                    makePaused2 = true;
                }


                if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                {

                    Application.Quit();
                }
            }

            // Each step panel's Esc sets makePaused, which pause() treats as a toggle while tips
            // are on. Unchecking the toggle makes the else branch below reset the state to paused,
            // so the plain pause panel shows from the next GUI pass.
            if (isTutorialOn)
            {
                if (tutorialState == tutSate.move)
                {
                    

                    GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Move Around \n\n\n use 'a''s''d''w' or arrow keys", "box");
                    isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.5f, pauseHeight), isTutorialOn, "Tips and instructions");

                    //esc
                    if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                    {
                        makePaused = true;
                    }


                    if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                    {

                        Application.Quit();
                    }
                }
                else if (tutorialState == tutSate.pickWeapon)
                {
                    GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Pick up a Weapon \n\n\n\n Its on the ground for god's sake!", "box");
                    isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.5f, pauseHeight), isTutorialOn, "Tips and instructions");

                    //esc
                    if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                    {
                        makePaused = true;
                    }


                    if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                    {

                        Application.Quit();
                    }
                }
                else if (tutorialState == tutSate.attack1)
                {
                    GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Attack \n\n\n Now that you have it.\n\nTry swinging the thing around\n\nUse LEFT MOUSE", "box");
                    isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.5f, pauseHeight), isTutorialOn, "Tips and instructions");

                    //esc
                    if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                    {
                        makePaused = true;
                    }


                    if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                    {

                        Application.Quit();
                    }
                }
                else if (tutorialState == tutSate.swapPlayer)
                {
                    GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Swap Charecter \n\n\n You can switch charecters by hitting\n\n SPACEBAR\n\n because being you is too mainstream", "box");
                    isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.5f, pauseHeight), isTutorialOn, "Tips and instructions");

                    //esc
                    if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                    {
                        makePaused = true;
                    }


                    if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                    {

                        Application.Quit();
                    }
                }
                else if (tutorialState == tutSate.pickWeapon2)
                {
                    GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Pick up a Wand \n\n\n\n Its on the ground\n\n we've been through this!", "box");
                    isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.5f, pauseHeight), isTutorialOn, "Tips and instructions");

                    //esc
                    if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                    {
                        makePaused = true;
                    }


                    if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                    {

                        Application.Quit();
                    }
                }
                else if (tutorialState == tutSate.attack2)
                {
                    GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Attack \n\n\n I wonder what a wand does\nTry casting a spell\nUse LEFT MOUSE", "box");
                    isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.5f, pauseHeight), isTutorialOn, "Tips and instructions");

                    //esc
                    if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                    {
                        makePaused = true;
                    }


                    if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                    {

                        Application.Quit();
                    }
                }
                else if (tutorialState == tutSate.heat)
                {
                    // The heat panel moves to 20 pixels from the right edge and 50 up: with a
                    // 960-wide panel on a 1920-wide screen, x = 940.
                    pauseX = (scrWidth - 20) - pauseWidth;
                    pauseY -= 50f;

                    GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Heat and Weapon Bar \n\n Above you will find the weapon information bar\n\nWeapon Element type (circular icon)\n and \nthe OVERHEAT BAR\nThe bar fills as you use magic, and reduces over time\n If you max out the bar and it turns RED\n you can't use magic till it resets", "box");
                    isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.5f, pauseHeight), isTutorialOn, "Tips and instructions");

                    //esc
                    if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                    {
                        makePaused = true;
                    }


                    if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                    {

                        Application.Quit();
                    }

                }
                else if (tutorialState == tutSate.health)
                {
                    // The health panel moves to 20 pixels from the left edge and 50 up.
                    pauseX = 20;
                    pauseY -= 50f;
                    GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Health Bar \n\n\n Above is your health (big bar) \nYou gain health by   GREEN ORBS   dropped by Goblin\n\n and\n\n Allie Health (small bar)", "box");
                    isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.5f, pauseHeight), isTutorialOn, "Tips and instructions");

                    //esc
                    if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                    {
                        makePaused = true;
                    }


                    if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                    {

                        Application.Quit();
                    }
                }
                else if (tutorialState == tutSate.juice)
                {
                    // The juice panel sits 90 pixels from the right edge and 70 up.
                    pauseX = (scrWidth - 90) - pauseWidth;
                    pauseY -= 70f;



                    GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Juice Bar \n\n\n To the right is the Juice Bar (blue bar)>> \nYou gain juice by   BLUE ORBS   dropped by Goblin\nOnce MAXED, you can activate your weapon\n\n Using the Q key \n\n on activation weapon does elemental damage", "box");
                    isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.5f, pauseHeight), isTutorialOn, "Tips and instructions");

                    //esc
                    if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                    {
                        makePaused = true;
                    }


                    if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                    {

                        Application.Quit();
                    }
                }
                else if (tutorialState == tutSate.orbs)
                {
                    GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Orbs \n\n\n BLUE ORBS : Give Juice \nOnce MAXED, you can activate your weapon\n Using the Q key\nAdding elemental damage to weapon \n\n GREEN ORBS : Gives Health ", "box");
                    isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.5f, pauseHeight), isTutorialOn, "Tips and instructions");

                    //esc
                    if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                    {
                        makePaused = true;
                    }


                    if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                    {

                        Application.Quit();
                    }
                }
                else if (tutorialState == tutSate.juiceready)
                {
                    GUI.Label(new Rect(pauseX, pauseY, pauseWidth, pauseHeight), "Juice \n\n\n Your all Juiced up (blue bar full) \n\nUse the Q key to activate your juice\n\n Adds elemental damage to weapon", "box");
                    isTutorialOn = GUI.Toggle(new Rect(pauseX, pauseY + pauseHeight, pauseWidth * 0.5f, pauseHeight), isTutorialOn, "Tips and instructions");

                    //esc
                    if (GUI.Button(new Rect(pauseX + pauseWidth - 50, pauseY + pauseHeight, 50, 20), "Esc"))
                    {
                        makePaused = true;
                    }


                    if (GUI.Button(new Rect(pauseX + pauseWidth - 240, pauseY + pauseHeight, 100, 40), "Quit Game"))
                    {

                        Application.Quit();
                    }
                }
            }
            else
            {
                tutorialState = tutSate.paused;
            }
        }

    }

    private void OnGUI()
    {
        // Back-to-front order: bars, popups, start prompt, banners, then the pause overlay, so the
        // pause box covers everything else.
        OnGUIBars();
        dTxtOnGUI();
        killCloudOnGUI();
        ShowStateOnGUI();

        // every all pause prompts, and tutorials
        pauseOnGUI();
    }

    void Update()
    {
        // The screen size is read after these steps, so UpdateBars places the weapon panel with
        // last frame's width, while OnGUI, which runs after Update, sees this frame's.
        UpdateBars();
        dTxtUpdate();
        tutUpdate();
        ShowStateUpdate();

        scrHeight = Screen.height;
        scrWidth = Screen.width;


        // Both multipliers are forced to 1, so heights multiplied by them stay at their design
        // pixel sizes at any resolution.
        widthMulti = 1;

        heightMulti = 1;
    }
}
