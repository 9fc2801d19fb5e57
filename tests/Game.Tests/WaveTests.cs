/*
 * Drives the enemy spawner in the arena through its spawn types and the two ways a game ends. The
 * spawn types are timed waves, basic waves that wait for their enemies, randomized counts and
 * timed repeats. A game ends either when both heroes die or when the last wave ends. Wave contents
 * are set with Set before the waves start. The first count is melee grunts, as the check at 476
 * shows, and the fifth brings the ice boss. Game-end checks read GameScore.txt and then the labels
 * the score screen draws from it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests : Arena
{
	static bool AtASpawnPoint(GameObject enemy)
	{
		// An enemy counts as spawned at a point when it stands within 0.5 units of a position 1
		// unit above that spawn point.
		return GameObject.FindGameObjectsWithTag("SpawnPoint").Any(p => Vector3.Distance(p.transform.position + new Vector3(0f, 1f, 0f), enemy.transform.position) < 0.5f);
	}

	[Fact]
	public void TimedWavesRunOnTheClockWithBannersAndTheBossPenalty()
	{
		// Short waves: a grunt, then the ice boss.
		Begin(arrange: () =>
		{
			Waves()[0].Set(1, 0, 0, 0, 0, 0, 0, 2f, 2f);
			Waves()[1].Set(0, 0, 0, 0, 1, 0, 0, 1f, 1f);
		});
		EnemySpawner spawner = StartWaves(SpawnType.TimedWaves);
		Assert.Contains(" Wave Start", Drawn("Label"));
		Assert.True(Until(() => Enemies().Length == 1, 10));
		GameObject grunt = Enemies()[0];
		Assert.True(AtASpawnPoint(grunt));
		// A new enemy must also be at least the spawner's minimum distance from the melee hero.
		Assert.True(Vector3.Distance(grunt.transform.position, melee.transform.position) >= spawner.minSpawnDistToPlayer);

		Assert.True(Until(() => spawner.activeWave.waveState == SpawnState.coolDown, 150));
		// The " Wave End" banner, with its leading space, is checked one frame after cooldown
		// begins.
		Run("frames 1");
		Assert.Contains(" Wave End", Drawn("Label"));
		Assert.True(Until(() => spawner.activeWaveNum == 1, 200));
		Run("frames 2");
		Assert.Contains("Boss Wave!", Drawn("Label"));

		// The boss outlives the cooldown: 500 boss kill points go, and the score shows it.
		Assert.True(Until(() => gm.bossKillPoints == -500, 200));
		Run("frames 1");
		// The score shown is the enemy kill points plus boss kill points, which now stand at -500.
		Assert.Equal(gm.enemyKillPoints - 500, gm.currentScore);
		Assert.Contains("Score : " + gm.currentScore, Drawn("Label"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BasicWavesAdvanceOnceTheirEnemiesAreGoneAndReviveTheAlly()
	{
		Begin();
		EnemySpawner spawner = gm.enemySpawnerScript;
		spawner.Waves[0].Set(1, 0, 0, 0, 0, 0, 0, 0f, 0f);
		Find<StartCloudDelete>("StartCloud").spawnType = SpawnType.Basic;
		Arm();
		// A spawn point too near a hero is passed over.
		melee.transform.position = GameObject.FindGameObjectsWithTag("SpawnPoint")[0].transform.position + new Vector3(-3f, 1f, 0f);
		Run("press Return", "frames 3");
		Assert.True(Until(() => Enemies().Length == 1, 10));
		GameObject grunt = Enemies()[0];
		Assert.True(AtASpawnPoint(grunt));
		Assert.True(Vector3.Distance(grunt.transform.position, melee.transform.position) >= spawner.minSpawnDistToPlayer);
		// The ranged hero dies, but after 30 frames the wave is still 0 because its grunt is still
		// standing.
		range.TakeDamage(100);
		Run("frames 30");
		Assert.Single(Enemies());
		Assert.Equal(0, spawner.activeWaveNum);

		Object.Destroy(grunt);
		// Removing the last enemy moves on to wave 1 and brings the ranged hero back at 100
		// health.
		Assert.True(Until(() => spawner.activeWaveNum == 1, 10));
		Assert.False(range.isDead);
		Assert.Equal(100, range.healthPoints);
	}

	[Fact]
	public void RandomizedCountsAndTimedRepeats()
	{
		// Randomized waves start from the third wave; later ones take counts between the first two.
		Begin(arrange: () => Find<EnemySpawner>("EnemySpawner").activeWaveNum = 2);
		EnemySpawner spawner = gm.enemySpawnerScript;
		spawner.Waves[0].Set(3, 0, 0, 0, 0, 0, 0, 0f, 0f);
		spawner.Waves[1].Set(5, 0, 0, 0, 0, 0, 0, 0f, 0f);
		spawner.Waves[2].Set(1, 0, 0, 0, 0, 0, 0, 0f, 0f);
		StartWaves(SpawnType.RandomizedCountWaves);
		Assert.True(Until(() => Enemies().Length == 1, 10));
		GameObject first = Enemies()[0];
		Object.Destroy(first);
		Assert.True(Until(() => !first && Enemies().Length > 0, 20));
		Assert.Equal(SpawnState.spawn, spawner.activeWave.waveState);
		Assert.InRange(spawner.activeWave.numOfMeleeGrunt, 3, 4);
		// A kill while spawning frees one slot, no more.
		Object.Destroy(Enemies()[0]);
		Run("frames 30");
		// After a kill during spawning, the enemies standing equal the wave total, so only one
		// replacement was spawned.
		Assert.Equal(spawner.activeWave.numOfTotal, Enemies().Length);

		// Timed repeats refill a killed enemy's slot, move on by the clock with the last wave's
		// enemies still standing, and start the first wave again after the last.
		Begin(arrange: () =>
		{
			Waves()[0].Set(2, 0, 0, 0, 0, 0, 0, 2f, 1f);
			Waves()[1].Set(0, 0, 0, 0, 0, 0, 0, 1f, 1f);
			// Only two waves are kept so that the repeat wraps from wave 1 back to wave 0.
			Find<EnemySpawner>("EnemySpawner").Waves = Waves().Take(2).ToArray();
		});
		spawner = StartWaves(SpawnType.TimedRepeatWaves);
		Assert.True(Until(() => Enemies().Length == 2, 30));
		Object.Destroy(Enemies()[0]);
		Run("frames 30");
		// The destroyed grunt's slot is refilled within 30 frames.
		Assert.Equal(2, Enemies().Length);
		Assert.True(Until(() => spawner.activeWaveNum == 1, 200));
		Assert.NotEmpty(Enemies());
		Assert.True(Until(() => spawner.activeWave == spawner.Waves[0] && spawner.activeWave.waveState == SpawnState.spawn, 200));
	}

	[Fact]
	public void BothHeroesDeadWriteTheScoresThatTheScoreScreenShows()
	{
		Begin();
		gm.gruntKills = 2;
		// With both heroes dead there is no end bonus, so the total written is the 200 kill points
		// alone.
		gm.enemyKillPoints = 200;
		melee.TakeDamage(100);
		range.TakeDamage(100);
		Assert.True(Until(() => Engine.LoadedLevel == 2, 10));
		string[] score = File.ReadAllLines(TextFile("GameScore.txt"));
		Assert.Contains("Grunt Kills: 2", score);
		Assert.Contains("End Bonus: 0", score);
		Assert.Contains("Total: 200", score);
		Run("frames 1");
		Assert.Contains("x2", Drawn("Label"));
		Assert.Contains("YOU LOST!", Drawn("Label"));
	}

	[Fact]
	public void TheLastWaveEndingEndsTheGameWithTheHealthBonus()
	{
		Begin(arrange: () =>
		{
			foreach (EnemyWave wave in Waves())
				wave.Set(0, 0, 0, 0, 0, 0, 0, 0.2f, 0.2f);
		});
		// The melee hero is damaged before the waves start, and an end bonus of 15000 is still
		// written and shown.
		melee.TakeDamage(50);
		StartWaves(SpawnType.TimedWaves);
		Assert.True(Until(() => Engine.LoadedLevel == 2, 600));
		string[] score = File.ReadAllLines(TextFile("GameScore.txt"));
		Assert.Contains("End Bonus: 15000", score);
		Assert.Contains("Total: 15000", score);
		Run("frames 1");
		Assert.Contains("15000", Drawn("Label"));
		// A bonus above 0 means the score screen shows no loss banner.
		Assert.DoesNotContain("YOU LOST!", Drawn("Label"));
	}
}
