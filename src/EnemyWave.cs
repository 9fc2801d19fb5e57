/*
 * Holds per-type enemy counts together with a wave's timing and state. EnemySpawner uses instances
 * both as targets in its Waves list and as a running tally in curWave, and moves waves through
 * SpawnState; numOfTotal is a derived sum that only updateTotal refreshes.
 */
using UnityEngine;

public enum SpawnState { start, spawn, coolDown, end, clockOut };

/// <summary>
/// Serializable, so the spawner's Waves array and curWave can be filled in the inspector.
/// </summary>
[System.Serializable]
public class EnemyWave
{
    public int numOfMeleeGrunt;
    public int numOfArcher;
    public int numOfTanky;
    public int numOfGrenadier;
    public int numOfIceBoss;
    public int numOfFireBoss;
    public int numOfLightningBoss;
    public int numOfTotal;
    public float duration;
    public float cooldown;
    public SpawnState waveState;

    public EnemyWave() {
        numOfMeleeGrunt = 0;
        numOfArcher = 0;
        numOfTanky = 0;
        numOfGrenadier = 0;
        numOfIceBoss = 0;
        numOfFireBoss = 0;
        numOfLightningBoss = 0;
        numOfTotal = 0;
        duration = 0.0f;
        cooldown = 0.0f;
        waveState = SpawnState.start;
    }

    /// <summary>
    /// Neither this constructor nor Set computes numOfTotal; updateTotal must run before the sum is
    /// read.
    /// </summary>
    public EnemyWave(int melee, int range, int tank, int granade, int iceBoss,
                        int fireBoss, int lightBoss, float dura, float cool) {
        numOfMeleeGrunt = melee;
        numOfArcher = range;
        numOfTanky = tank;
        numOfGrenadier = granade;
        numOfIceBoss = iceBoss;
        numOfFireBoss = fireBoss;
        numOfLightningBoss = lightBoss;
        duration = dura;
        cooldown = cool;
        waveState = SpawnState.start;
    }

    public void Set(int melee, int range, int tank, int granade, 
                    int iceBoss, int fireBoss, int lightBoss, float dura, float cool) {
        numOfMeleeGrunt = melee;
        numOfArcher = range;
        numOfTanky = tank;
        numOfGrenadier = granade;
        numOfIceBoss = iceBoss;
        numOfFireBoss = fireBoss;
        numOfLightningBoss = lightBoss;
        duration = dura;
        cooldown = cool;
        waveState = SpawnState.start;
    }

    /// <summary>
    /// Clears only the counts; duration, cooldown and waveState keep their values.
    /// </summary>
    public void ResetNumOfEnemies() {
        numOfMeleeGrunt = 0;
        numOfArcher = 0;
        numOfTanky = 0;
        numOfGrenadier = 0;
        numOfIceBoss = 0;
        numOfFireBoss = 0;
        numOfLightningBoss = 0;
        numOfTotal = 0;
    }

    public void updateTotal() {
        numOfTotal = numOfMeleeGrunt + numOfArcher + numOfTanky + numOfGrenadier + numOfIceBoss
            + numOfFireBoss + numOfLightningBoss;
    }

    /// <summary>
    /// Integer Random.Range excludes its max, so meleeMin 2 and meleeMax 5 give 2 to 4, while the
    /// float draws can reach their max; boss counts and numOfTotal are left unchanged.
    /// </summary>
    public void EnemyWaveRandom(int meleeMin, int meleeMax, int rangeMin, int rangeMax,
                                int tankMin, int tankMax, int granadeMin, int granadeMax,
                                float durationMin, float durationMax, float cooldownMin, float cooldownMax) {
        numOfMeleeGrunt = Random.Range(meleeMin, meleeMax);
        numOfArcher = Random.Range(rangeMin, rangeMax);
        numOfTanky = Random.Range(tankMin, tankMax);
        numOfGrenadier = Random.Range(granadeMin, granadeMax);

        duration = Random.Range(durationMin, durationMax);
        cooldown = Random.Range(cooldownMin, cooldownMax);
        waveState = SpawnState.start;
    }
}
