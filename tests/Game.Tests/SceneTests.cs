/*
 * Plays the arena level and checks the systems that react to it. Weather and lighting change with
 * the wave number and dim while a boss is present. Music tracks follow the wave, and casts, hits
 * and orbs play their effect sounds. The other checks cover the node grid under the heroes, the
 * kill zone and barriers, timed removal, spinning pickups, the ice wall and the rocket projectile.
 * Most checks set the spawner's wave number directly, run a number of frames and then inspect the
 * objects the scene built.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnvironmentTests : Arena
{
	[Fact]
	public void WeatherAndLightFollowTheWaveAndDimWhileABossIsThere()
	{
		Begin();
		EnviromentController environment = Find<EnviromentController>("Environment");
		Light main = environment.mainLight.light;
		Assert.True(environment.snowWeatherObject.activeSelf);
		Assert.False(environment.lightningWeatherObject.activeSelf);

		// Wave 5 switches snow to lightning, and the 660 frames give the light time to reach the
		// second colour and an intensity of 0.75.
		gm.enemySpawnerScript.activeWaveNum = 5;
		Run("frames 660");
		Assert.True(environment.lightningWeatherObject.activeSelf);
		Assert.False(environment.snowWeatherObject.activeSelf);
		Assert.Equal(environment.secondLightColor.b, main.color.b, 3);
		Assert.Equal(0.75f, main.intensity, 3);

		gm.enemySpawnerScript.activeWaveNum = 8;
		Run("frames 660");
		Assert.True(environment.fireWeatherObject.activeSelf);
		// Every fire particle object must be emitting at a rate of 20 once wave 8 brings the fire
		// weather.
		Assert.All(environment.fireParticleObjects, fire => Assert.Equal(20f, fire.particleSystem.emissionRate));
		Assert.Equal(environment.thirdLightColor.g, main.color.g, 3);

		Boss boss = SpawnBoss(Boss.BossType.Ice, new Vector3(-40f, 0f, 40f));
		// While the boss is present the intensity must fall to half of 0.6, with a small
		// tolerance: 0.6 * 0.5 + 0.01 = 0.31.
		Assert.True(Until(() => main.intensity <= 0.6f * 0.5f + 0.01f, 200));
		Object.Destroy(boss.gameObject);
		// Once the boss is destroyed the intensity must return to exactly 0.6.
		Assert.True(Until(() => main.intensity == 0.6f, 200));
		Assert.Empty(Engine.Errors);
	}
}

public class MusicTests : Arena
{
	static AudioSource Source(string clip)
	{
		// Picks the manager's child source by clip name, and First throws if no clip has that
		// name.
		return Engine.Find("AudioManager").GetComponentsInChildren<AudioSource>().First(s => s.clip.name == clip);
	}

	[Fact]
	public void TheTrackFollowsTheWave()
	{
		Begin();
		Assert.True(Source("CalmLoop").isPlaying);
		Arm();
		string[] tracks = { "IceIntro", "IceBossLoop", "ElectricIntro", "ElectricBossLoop", "FireIntro", "FireBossLoop" };
		// Each wave pairs with the track at the same index, so waves 4, 7 and 9 are the boss loops
		// for ice, electric and fire.
		int[] waves = { 0, 4, 5, 7, 8, 9 };
		for (int i = 0; i < waves.Length; i++)
		{
			gm.enemySpawnerScript.activeWaveNum = waves[i];
			Run("frames 2");
			// The track name is passed as the failure message, so a failing step names the track
			// that was expected.
			Assert.True(Source(tracks[i]).isPlaying, tracks[i]);
		}
		// A boss wave stops its element's intro.
		Assert.False(Source("IceIntro").isPlaying);
		Assert.False(Source("ElectricIntro").isPlaying);
		Assert.False(Source("FireIntro").isPlaying);
		// The electric boss loop, still fading, ends by itself.
		Run("frames 1800");
		Assert.False(Source("ElectricBossLoop").isPlaying);
	}

	[Fact]
	public void CastsHitsAndOrbsPlayTheirSoundsAndTheCameraMusicWhenEnabled()
	{
		// Music is switched on in the arrange step, before play starts, so the camera's own source
		// is already playing.
		Begin(arrange: () => gm.isMusicEnabled = true);
		Assert.True(gm.mainCameraObject.audio.isPlaying);
		Run("press Space", "frames 2", "press E", "frames 40");
		SendAway(melee);
		Enemy grunt = Spawn(Enemy.EnemyType.MeleeGrunt, range.transform.position + new Vector3(0f, 0f, 6f));
		// The orb drop chance is set to 1 so the hit grunt always leaves an orb for the absorb
		// sound.
		grunt.chanceToDropOrb = 1f;
		grunt.healthPoints = 2;
		Run("hold mouse 0", "frames 2", "release mouse 0");
		Assert.True(Source("Cast").isPlaying);
		Assert.True(Until(() => Source("EnemyHit").isPlaying, 60));
		Assert.True(Until(() => Source("OrbAbsorb").isPlaying, 600));
		// The hero hit sound is checked with no frames run, so it must start inside the TakeDamage
		// call itself.
		range.TakeDamage(5);
		Assert.True(Source("HeroHit").isPlaying);
	}
}

public class GridTests : Arena
{
	[Fact]
	public void TheAreaIsSplitIntoColouredNodesThatNoteWhatStandsOnThem()
	{
		Begin();
		Graph graph = Find<Graph>("Graph");
		// The grid holds 100 nodes keyed by Vector2, and key (4, 4) sits at world position (-2, 0,
		// -2).
		Assert.Equal(100, graph.graphDictionary.Count);
		Node under = graph.graphDictionary[new Vector2(4f, 4f)].GetComponent<Node>();
		Assert.Equal(new Vector3(-2f, 0f, -2f), under.transform.position);
		Assert.Contains(graph.graphDictionary.Values, node => node.GetComponent<Node>().GetCube().material.color.r > 0.5f);
		// Eight neighbours means this node has grid cells on every side.
		Assert.Equal(8, under.neighbourDictionary.Count);
		Assert.Same(melee.gameObject, under.collidingObject);
		Assert.True(under.isColliding);

		// Moving the hero far from the node must clear both its colliding object and its flag
		// within 3 frames.
		melee.transform.position = new Vector3(-2f, 1f, 30f);
		Run("frames 3");
		Assert.Null(under.collidingObject);
		Assert.False(under.isColliding);
	}
}

public class SceneryTests : Arena
{
	[Fact]
	public void TheKillZoneRemovesWhatFallsIn()
	{
		Begin();
		GameObject axe = Engine.Find("Ice Axe");
		// The axe is placed out at x = 60, and the kill zone must destroy it within 300 frames.
		axe.transform.position = new Vector3(60f, 5f, 0f);
		Assert.True(Until(() => !axe, 300));

		// The barriers keep a hero knocked back to the south edge on the ground.
		melee.transform.position = new Vector3(0f, 1f, -42f);
		melee.rigidbody.velocity = new Vector3(0f, 0f, -20f);
		Run("frames 120");
		Assert.True(melee);
		// The hero must still exist and stay north of z = -45 after being pushed south at speed
		// 20.
		Assert.True(melee.transform.position.z > -45f);
	}

	[Fact]
	public void TimedRemovalSpinningPickupsAndTheIceWall()
	{
		Begin();
		GameObject wall = Engine.Find("IceWall");
		Transform spinner = Engine.Find("Sword").transform.FindChild("Model");
		Run("frames 60");
		// After 60 frames the pickup's model must face almost straight along +x.
		Assert.True(spinner.forward.x > 0.99f);

		Enemy grunt = Spawn(Enemy.EnemyType.MeleeGrunt, new Vector3(20f, 1f, 20f));
		// No orb is dropped, so the death effect is the only new object the kill leaves behind.
		grunt.chanceToDropOrb = 0f;
		Run("frames 1");
		grunt.healthPoints = 0;
		Assert.True(Until(() => Engine.Find("OnDeathEFX") != null, 90));
		GameObject effect = Engine.Find("OnDeathEFX");
		// The effect must remove itself within 150 frames of appearing.
		Assert.True(Until(() => !effect, 150));

		Assert.True(Until(() => !wall.activeSelf, 600));
		// The wall deactivates within 600 frames and sits at the game manager's position.
		Assert.Equal(gm.transform.position, wall.transform.position);
	}

	[Fact]
	public void ARocketHurtsTheFirstEnemyItMeetsOrGoesAfterItsTime()
	{
		Begin();
		Enemy tanky = Spawn(Enemy.EnemyType.Tanky, new Vector3(3f, 1f, 20f));
		SheldonProjectile rocket = ((GameObject)Object.Instantiate(Levels.RocketPrefab, new Vector3(0f, 1f, 20f), Quaternion.identity)).GetComponent<SheldonProjectile>();
		rocket.Shoot();
		// The rocket fired 3 units from the tanky must be destroyed on contact and leave it at 27
		// health.
		Assert.True(Until(() => !rocket, 120));
		Assert.Equal(27, tanky.healthPoints);

		rocket = ((GameObject)Object.Instantiate(Levels.RocketPrefab, new Vector3(0f, 1f, -20f), Quaternion.identity)).GetComponent<SheldonProjectile>();
		rocket.Shoot();
		// With no enemy in its path, the second rocket is still alive after 170 frames and gone by
		// 190.
		Run("frames 170");
		Assert.True(rocket);
		Run("frames 20");
		Assert.False(rocket);
	}
}
