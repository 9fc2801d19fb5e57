/*
 * Spawns enemies from prefabs at tagged spawn points and steps through a list of waves, using the
 * branch of Update that matches curSpawnType. Waves holds per-type targets and activeWave is the
 * one in play, while curWave tallies enemies against those targets. In the Basic mode the tally
 * only counts spawns; in the other modes it is rebuilt from the live enemy array the GameManager
 * supplies. Each frame Update refreshes both totals, moves the active wave through its SpawnState
 * (start, spawn, coolDown, end), and calls spawnEnemies, which asks spawn for at most one enemy of
 * each type. Start must run first, because it finds the GameManager, players and spawn points that
 * every later call uses.
 */
using UnityEngine;

public enum SpawnType { Basic, TimedWaves, RandomizedCountWaves, TimedRepeatWaves, EnemyTypeSurvival };

public class EnemySpawner : MonoBehaviour {
	/// <summary>
	/// Wave list edited in the inspector and indexed by activeWaveNum; the RandomizedCountWaves
	/// mode reads Waves[0] and Waves[1] as lower and upper bounds, so that mode needs at least two
	/// entries.
	/// </summary>
	public EnemyWave[] Waves;
	public int activeWaveNum;
	/// <summary>
	/// The wave in play, the same object as Waves[activeWaveNum], so changes to its state or counts
	/// stay in the array and are seen again if the index returns to it, as TimedRepeatWaves does
	/// when it wraps to 0.
	/// </summary>
	public EnemyWave activeWave;

    /// <summary>
    /// Running tally of enemies per type, compared against activeWave's targets; only its counts
    /// matter, which is why Start zeroes its duration and cooldown.
    /// </summary>
    public EnemyWave curWave;
    public SpawnType curSpawnType;
    //The clones that we will spawn
    private GameObject clones;
    /// <summary>
    /// Filled once in Start by tag, so spawn points created later are never considered.
    /// </summary>
    private GameObject[] spawnPoint;
    //list of all enemies currently in the game.  Not kept as private,
    //so the level can keep track and determine whether all enemies are defeated
    public GameObject[] enemies;
    public int totalEnem;
	public GameObject MeleeGrunt, Archer, Tanky, Grenadier;
    public GameObject IceBoss, FireBoss, LightningBoss;
    public Vector3 offset = new Vector3(0.0f, 1.0f, 0.0f);
    public Vector3 offsetBoss = new Vector3(0.0f, 1.0f, 0.0f);
    /// <summary>
    /// Minimum distance in world units between a spawn point and each of the two player characters
    /// for that point to be chosen.
    /// </summary>
    public int minSpawnDistToPlayer = 20;
    
    private GameObject playerMelee, playerRange, playerCurrent;
    private GameManager GMScript;
    private GameObject GM;
	/// <summary>
	/// Seconds left in the current spawn or cooldown phase; the timed modes count it down by
	/// Time.deltaTime each frame.
	/// </summary>
	public float clock;

    /// <summary>
    /// Adds one to curWave's count per live enemy by type. It does not clear first, so callers
    /// reset curWave before calling it, and numOfTotal is only updated by the next updateTotal. An
    /// object with an Enemy component is counted under the four non-boss types only, and the Boss
    /// component is checked only when there is no Enemy component; destroyed entries are skipped.
    /// </summary>
    public void syncCurEnemyWithEnemyObjs() {
        for (int i = 0; i < enemies.Length; i++) {
            if (enemies[i]) {
                Enemy eScript = enemies[i].GetComponent<Enemy>();
                if (eScript) {
                    if (eScript.currentEnemyType == Enemy.EnemyType.MeleeGrunt) {
                        curWave.numOfMeleeGrunt++;
                    } else if (eScript.currentEnemyType == Enemy.EnemyType.Archer) {
                        curWave.numOfArcher++;
                    } else if (eScript.currentEnemyType == Enemy.EnemyType.Tanky) {
                        curWave.numOfTanky++;
                    } else if (eScript.currentEnemyType == Enemy.EnemyType.Grenadier) {
                        curWave.numOfGrenadier++;
                    }
                } else {
                    Boss bScript = enemies[i].GetComponent<Boss>();
                    if (bScript) {
                        if (bScript.currentBossType == Boss.BossType.Ice) {
                            curWave.numOfIceBoss++;
                        } else if (bScript.currentBossType == Boss.BossType.Fire) {
                            curWave.numOfFireBoss++;
                        } else if (bScript.currentBossType == Boss.BossType.Lightning) {
                            curWave.numOfLightningBoss++;
                        }
                    }
                }
            }
        }
    }

    //spawns one new enemy object at a free spawn point while fewer than the desired number exist
    public bool spawn(Enemy.EnemyType enemyType, int currentNumber, int desiredNumber) {
        bool isSpawned = false;
        if (currentNumber < desiredNumber) {
            if (spawnPoint.Length > 0) {
                // Takes the first spawn point, in tag-search order, with isEnemPresent false,
                // isEmpty true, isSpawning false and at least minSpawnDistToPlayer from both
                // players; if none qualifies the result stays false.
                for (int j = 0; j < spawnPoint.Length; j++) {
                    SpawnPoint sScript = spawnPoint[j].GetComponent<SpawnPoint>();
                    if (!sScript.isEnemPresent) {
                        if ((Vector3.Distance(playerMelee.transform.position, spawnPoint[j].transform.position) >= minSpawnDistToPlayer) && (Vector3.Distance(playerRange.transform.position, spawnPoint[j].transform.position) >= minSpawnDistToPlayer) && sScript.isEmpty && !sScript.isSpawning) {
                            // Claims the point before instantiating, so a later type tried by
                            // spawnEnemies in the same frame picks a different point.
                            sScript.isEmpty = false;
                            if (enemyType == Enemy.EnemyType.MeleeGrunt) {
                                clones = Instantiate(MeleeGrunt, spawnPoint[j].transform.position + offset, spawnPoint[j].transform.rotation) as GameObject;
                                sScript.isEnemPresent = true;
                            } else if (enemyType == Enemy.EnemyType.Archer) {
                                clones = Instantiate(Archer, spawnPoint[j].transform.position + offset, spawnPoint[j].transform.rotation) as GameObject;
                                sScript.isEnemPresent = true;
                            } else if (enemyType == Enemy.EnemyType.Tanky) {
                                clones = Instantiate(Tanky, spawnPoint[j].transform.position + offset, spawnPoint[j].transform.rotation) as GameObject;
                                sScript.isEnemPresent = true;
                            } else if (enemyType == Enemy.EnemyType.Grenadier) {
                                clones = Instantiate(Grenadier, spawnPoint[j].transform.position + offset, spawnPoint[j].transform.rotation) as GameObject;
                                sScript.isEnemPresent = true;
                            } else if (enemyType == Enemy.EnemyType.IceBoss) {
                                // Bosses use offsetBoss instead of offset, so their height above
                                // the point is set separately.
                                clones = Instantiate(IceBoss, spawnPoint[j].transform.position + offsetBoss, spawnPoint[j].transform.rotation) as GameObject;
                                sScript.isEnemPresent = true;
                            } else if (enemyType == Enemy.EnemyType.FireBoss) {
                                clones = Instantiate(FireBoss, spawnPoint[j].transform.position + offsetBoss, spawnPoint[j].transform.rotation) as GameObject;
                                sScript.isEnemPresent = true;
                            } else if (enemyType == Enemy.EnemyType.LightningBoss) {
                                clones = Instantiate(LightningBoss, spawnPoint[j].transform.position + offsetBoss, spawnPoint[j].transform.rotation) as GameObject;
                                sScript.isEnemPresent = true;
                            }

                            // Stores the requested type on the clone so syncCurEnemyWithEnemyObjs
                            // can later count it under that type.
                            if (clones.GetComponent<Enemy>()) {
                                Enemy eScript = clones.GetComponent<Enemy>();
                                eScript.currentEnemyType = enemyType;
                            }

                            // Setting j to the length ends the loop after the first spawn, so one
                            // call creates at most one enemy.
                            j = spawnPoint.Length;
                            isSpawned = true;
                        } else {
                            // A rejected point only sets false; the loop goes on to later points.
                            isSpawned = false;
                        }
                    }
                }
            } else {
                isSpawned = false;
            }
        } else {
            isSpawned = false;
        }
        return isSpawned;
    }

    /// <summary>
    /// Tries one enemy of each of the seven types in a fixed order, so a frame adds at most seven
    /// enemies, and bumps curWave's count for each that spawned. Example: targets of 3 grunts and 2
    /// archers with enough free points give one of each on the first two frames and a last grunt on
    /// the third.
    /// </summary>
    public void spawnEnemies() {
        if (spawn(Enemy.EnemyType.MeleeGrunt, curWave.numOfMeleeGrunt, activeWave.numOfMeleeGrunt)) {
            curWave.numOfMeleeGrunt++;
        }
        if (spawn(Enemy.EnemyType.Archer, curWave.numOfArcher, activeWave.numOfArcher)) {
            curWave.numOfArcher++;
        }
        if (spawn(Enemy.EnemyType.Tanky, curWave.numOfTanky, activeWave.numOfTanky)) {
            curWave.numOfTanky++;
        }
        if (spawn(Enemy.EnemyType.Grenadier, curWave.numOfGrenadier, activeWave.numOfGrenadier)) {
            curWave.numOfGrenadier++;
        }
        if (spawn(Enemy.EnemyType.IceBoss, curWave.numOfIceBoss, activeWave.numOfIceBoss)) {
            curWave.numOfIceBoss++;
        }
        if (spawn(Enemy.EnemyType.FireBoss, curWave.numOfFireBoss, activeWave.numOfFireBoss)) {
            curWave.numOfFireBoss++;
        }
        if (spawn(Enemy.EnemyType.LightningBoss, curWave.numOfLightningBoss, activeWave.numOfLightningBoss)) {
            curWave.numOfLightningBoss++;
        }
    }

	//Will allow the enemy's locations to be random will also collect players
	void Start () {
        // Requires an object tagged "Game Manager" that carries a GameManager, since both are used
        // without checks.
        GM = GameObject.FindGameObjectWithTag("Game Manager");
        GMScript = GM.GetComponent<GameManager>();

        playerMelee = GMScript.meleeCharacterObject;
        playerRange = GMScript.rangeCharacterObject;
        playerCurrent = GMScript.currentPlayerObject;

        enemies = GMScript.enemies;

		// activeWaveNum set in the inspector picks the first wave, and the clock starts at that
		// wave's duration.
		activeWave = Waves[activeWaveNum];
        clock = activeWave.duration;
		// Seeds Unity's random generator from elapsed time truncated to whole seconds;
		// EnemyWaveRandom draws from it.
		Random.seed = (int)Time.time;

        spawnPoint = GameObject.FindGameObjectsWithTag("SpawnPoint");

        curWave.ResetNumOfEnemies();

        curWave.cooldown = 0;
        curWave.duration = 0;
	}

    void Update() {
        //update enemies every frame
        enemies = GMScript.enemies;

        // Totals are recomputed before the mode logic, so this frame's comparisons use counts left
        // by the previous frame; spawns made below are not in numOfTotal until the next frame.
        activeWave.updateTotal();
        curWave.updateTotal();

        totalEnem = enemies.Length;

        // In Basic mode curWave is never rebuilt from live enemies, so its counts only grow with
        // spawns and a wave stops spawning once it has spawned its target total, however many have
        // died.
        if (curSpawnType == SpawnType.Basic) {
            // Moves to the next wave after one ends and resets the tally; on the last wave the end
            // state remains and the tally is cleared every frame.
            if (activeWave.waveState == SpawnState.end && activeWaveNum < Waves.Length - 1) {
                activeWaveNum++;
                activeWave = Waves[activeWaveNum];
                activeWave.waveState = SpawnState.start;
                curWave.ResetNumOfEnemies();

                clock = 0;
            }

            if (activeWave.waveState == SpawnState.end) {
                curWave.ResetNumOfEnemies();
            }

            // Example: a target of 5 spawns until the tally reaches 5; on the next frame the third
            // branch switches to coolDown, and the wave ends once the enemy array is empty.
            if (activeWave.waveState == SpawnState.spawn && curWave.numOfTotal < activeWave.numOfTotal) {
                spawnEnemies();
            } else if (activeWave.waveState == SpawnState.coolDown && enemies.Length == 0) {
                activeWave.waveState = SpawnState.end;
            } else if (activeWave.waveState == SpawnState.spawn) {
                activeWave.waveState = SpawnState.coolDown;
            }

            // Checked after the spawn branches, so a wave entering start spends one frame there
            // and begins spawning on the next frame.
            if (activeWave.waveState == SpawnState.start) {
                activeWave.waveState = SpawnState.spawn;
            }
            
            enemies = GMScript.enemies;

        } else if ( curSpawnType == SpawnType.TimedWaves ) {

            // TimedWaves: each wave spawns for its duration in seconds, then waits out its
            // cooldown.
            if (activeWave.waveState == SpawnState.end && activeWaveNum < Waves.Length - 1) {
                activeWaveNum++;
                activeWave = Waves[activeWaveNum];
                activeWave.waveState = SpawnState.start;
                curWave.ResetNumOfEnemies();

                clock = activeWave.duration;
            }

            // Rebuilds the tally from live enemies whenever their number differs, so killed
            // enemies free their slot and are replaced while the spawn phase lasts.
            if (enemies.Length != curWave.numOfTotal) {
                curWave.ResetNumOfEnemies();
                syncCurEnemyWithEnemyObjs();
            }

            // Spawns while the clock is positive in the spawn state without checking the wave
            // total; spawn itself stops each type at its target.
            if (clock > 0 && activeWave.waveState == SpawnState.spawn ) {
                spawnEnemies();
            } else if (activeWave.waveState == SpawnState.coolDown && clock <= 0) {
                // The cooldown ends only when no bosses are alive; otherwise the cooldown restarts
                // and 500 boss kill points are taken off each time it runs out.
                if (curWave.numOfFireBoss == 0 && curWave.numOfIceBoss == 0 && curWave.numOfLightningBoss == 0) {
                    activeWave.waveState = SpawnState.end;
                } else {
                    clock = activeWave.cooldown;

                    GMScript.bossKillPoints -= 500; //penalty
                }
            } else if ( activeWave.waveState == SpawnState.spawn && clock < 0 ) {
                // Reached once the clock is negative during spawning: the clock is reloaded with
                // the cooldown and the HUD is told a cooldown has begun.
                clock = activeWave.cooldown;
                activeWave.waveState = SpawnState.coolDown;
                GMScript.HudGUIScript.isCooldown = true;
            }

            // Decrements after the checks, so a clock at exactly 0 in the spawn state neither
            // spawns nor switches until this line makes it negative.
            clock -= Time.deltaTime;

            if ( activeWave.waveState == SpawnState.start ) {
                activeWave.waveState = SpawnState.spawn;

                // A wave with any boss target raises the HUD's survive flag; other waves raise the
                // new-wave flag.
                if (activeWave.numOfIceBoss > 0 || activeWave.numOfLightningBoss > 0 || activeWave.numOfFireBoss > 0) {
                    GMScript.HudGUIScript.isSurvive = true;
                } else {
                    GMScript.HudGUIScript.isNewWave = true;
                }
            }
            
            enemies = GMScript.enemies;

            // Once no counted enemies remain during cooldown, any wait above 10 seconds is cut to
            // 10.
            if ( curWave.numOfTotal == 0 && clock > 10 && activeWave.waveState == SpawnState.coolDown) {
                Debug.Log("my change");
                clock = 10;
            }
        } else if (curSpawnType == SpawnType.RandomizedCountWaves) {
            //end of wave and starting new wave
            if (activeWave.waveState == SpawnState.end && activeWaveNum > 1) {
                // Zeroes the four counts, duration and cooldown, then draws new values between
                // Waves[0] as lower and Waves[1] as upper bound; integer draws never reach the
                // upper bound, so grunt bounds 2 and 5 give 2, 3 or 4. Boss counts keep their
                // values. activeWaveNum never changes in this mode, so the same wave is redrawn
                // each time, and requiring it above 1 keeps the two bound waves from being
                // overwritten.
                activeWave.EnemyWaveRandom(0, 0, 0, 0, 0, 0, 0, 0, 0f, 0f, 0f, 0f);
                activeWave.EnemyWaveRandom(Waves[0].numOfMeleeGrunt, Waves[1].numOfMeleeGrunt
                    , Waves[0].numOfArcher, Waves[1].numOfArcher
                    , Waves[0].numOfTanky, Waves[1].numOfTanky
                    , Waves[0].numOfGrenadier, Waves[1].numOfGrenadier
                    , Waves[0].duration, Waves[1].duration,
                    Waves[0].cooldown, Waves[1].cooldown);

                activeWave.waveState = SpawnState.start;
                curWave.ResetNumOfEnemies();

                clock = 0;
            }

            // Rebuilds counts from the live enemies whenever their number differs, as TimedWaves does.
            if (enemies.Length != curWave.numOfTotal) {
                curWave.ResetNumOfEnemies();
                syncCurEnemyWithEnemyObjs();
            }

            //in the middle of spawning
            if (activeWave.waveState == SpawnState.spawn && curWave.numOfTotal < activeWave.numOfTotal) {
                // With the tally rebuilt from live enemies, spawning lasts until the live count
                // reaches the target; the wave then waits in coolDown until every enemy is gone.
                spawnEnemies();
            } else if (activeWave.waveState == SpawnState.coolDown && enemies.Length == 0) {
                activeWave.waveState = SpawnState.end;
            } else if (activeWave.waveState == SpawnState.spawn) {
                activeWave.waveState = SpawnState.coolDown;
            }

            if (activeWave.waveState == SpawnState.start) {
                activeWave.waveState = SpawnState.spawn;
            }

            enemies = GMScript.enemies;

        } else if (curSpawnType == SpawnType.TimedRepeatWaves) {
            // Like TimedWaves, but cycles through Waves without end and ends cooldown on the clock
            // alone, with no boss check or penalty.
            if (activeWave.waveState == SpawnState.end) {
                if (activeWaveNum < Waves.Length - 1) {
                    activeWaveNum++;
                    activeWave = Waves[activeWaveNum];
                    activeWave.waveState = SpawnState.start;
                    curWave.ResetNumOfEnemies();

                    clock = activeWave.duration;
                } else {
                    // After the last wave the first one starts again.
                    activeWaveNum = 0;
                    activeWave = Waves[activeWaveNum];
                    activeWave.waveState = SpawnState.start;
                    curWave.ResetNumOfEnemies();

                    clock = activeWave.duration;
                }
            }

            if (enemies.Length != curWave.numOfTotal) {
                curWave.ResetNumOfEnemies();
                syncCurEnemyWithEnemyObjs();
            }

            //in the middle of spawning
            if (activeWave.waveState == SpawnState.spawn && curWave.numOfTotal < activeWave.numOfTotal) {
                // The below-target branch is checked first, so a wave keeps spawning past its
                // timer until the live count reaches the target; only then can a negative clock
                // move it to coolDown.
                spawnEnemies();
                
            } else if (activeWave.waveState == SpawnState.coolDown && clock <= 0) {
                // Ends cooldown on the clock alone, even while enemies are still alive.
                activeWave.waveState = SpawnState.end;
            } else if (activeWave.waveState == SpawnState.spawn && clock < 0) {
                clock = activeWave.cooldown;
                activeWave.waveState = SpawnState.coolDown;
            }

            clock -= Time.deltaTime;

            if (activeWave.waveState == SpawnState.start) {
                activeWave.waveState = SpawnState.spawn;               
            }

            enemies = GMScript.enemies;
        }
	}
}
