/*
 * Checks the four enemy types, enemy deaths and the three bosses on level 1, each started by Begin
 * with the tips off, and usually with the ally sent away so that enemies go for the controlled
 * melee hero. Enemies and bosses are instantiated from the spawner's prefabs near the hero. Until
 * then runs frame by frame until a health drop, an active pooled object or a changed state
 * appears. Exact damage, kill points and counters are then read from the heroes and the
 * GameManager. EnemyDeathTests builds each death through one helper whose callback runs after the
 * spawn, before the grunt's first frame and its fatal damage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Arena
{
	/// <summary>The ally stands far off, so the enemies come for the controlled hero.</summary>
	void Alone()
	{
		Begin();
		SendAway(range);
	}

	[Fact]
	public void TankyClosesInAndStrikes()
	{
		Alone();
		// The tanky starts 8 away and must close in by itself; its strike costs the hero 10 (100
		// to 90).
		Spawn(Enemy.EnemyType.Tanky, melee.transform.position + new Vector3(0f, 0f, 8f));
		Assert.True(Until(() => melee.healthPoints < 100, 400));
		Assert.Equal(90, melee.healthPoints);
	}

	[Fact]
	public void ArcherKeepsItsDistanceAndItsArrowsHurt()
	{
		Alone();
		// Spawned only 4 away, the archer must have backed off past evadeDistance by the time its
		// first pooled arrow is active; an arrow costs the hero 4.
		Enemy archer = Spawn(Enemy.EnemyType.Archer, melee.transform.position + new Vector3(0f, 0f, 4f));
		Assert.True(Until(() => gm.enemyArrows.Any(a => a.activeSelf), 600));
		Assert.True(Vector3.Distance(archer.transform.position, melee.transform.position) > archer.evadeDistance);
		Assert.True(Until(() => melee.healthPoints < 100, 120));
		Assert.Equal(96, melee.healthPoints);
	}

	[Fact]
	public void GrenadierBombLandsArmsAndExplodesOnTheHero()
	{
		Alone();
		// It comes in facing the hero, as from a spawn point turned to the arena.
		Enemy grenadier = Spawn(Enemy.EnemyType.Grenadier, melee.transform.position + new Vector3(0f, 0f, 14f));
		// A 180-degree turn about y faces it towards -z, at the hero 14 away.
		grenadier.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
		Assert.True(Until(() => gm.bombs.Any(b => b.activeSelf), 600));
		GameObject bomb = gm.bombs.First(b => b.activeSelf);
		// The bomb's green channel falling below 0.9 is taken as armed; the blast then costs the
		// hero 8 and turns on the OnExplodeEFX child.
		Assert.True(Until(() => bomb.renderer.material.color.g < 0.9f, 120));
		Assert.True(Until(() => melee.healthPoints < 100, 180));
		Assert.Equal(92, melee.healthPoints);
		Assert.True(bomb.transform.FindChild("OnExplodeEFX").gameObject.activeSelf);

		// Thrown again from the pool, the bomb waits its whole fuse once more.
		Assert.True(Until(() => !bomb.activeSelf, 120));
		Assert.True(Until(() => bomb.activeSelf, 600));
		Assert.True(Until(() => bomb.transform.position.y < 0.5f, 240));
		Run("frames 60");
		Assert.True(bomb.renderer.enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EnemiesSteerApart()
	{
		Alone();
		// Two grunts 1 apart side by side; after three frames the left one's DetectionSphere must
		// steer it to negative x, away from its neighbour.
		Enemy left = Spawn(Enemy.EnemyType.MeleeGrunt, melee.transform.position + new Vector3(-0.5f, 0f, 12f));
		Spawn(Enemy.EnemyType.MeleeGrunt, melee.transform.position + new Vector3(0.5f, 0f, 12f));
		Run("frames 3");
		Vector3 push = left.transform.FindChild("DetectionSphere").GetComponent<DetectionSphere>().GetSteerForce();
		Assert.True(push.x < 0f);
	}
}

public class EnemyDeathTests : Arena
{
	/// <summary>The melee hero holds the fire hammer, alone; a grunt beside it that is sure to drop
	/// orbs is struck dead.</summary>
	Item KillAGruntBesideTheHammer(System.Action<Item, Enemy> arrange)
	{
		// The grunt is 4 ahead; chanceToDropOrb of 1 makes orbs certain, and 10 damage takes all
		// of a grunt's health.
		Begin();
		SendAway(range);
		PickUp(melee, "Fire Hammer");
		Item hammer = melee.currentWeapon.GetComponent<Item>();
		Enemy grunt = Spawn(Enemy.EnemyType.MeleeGrunt, melee.transform.position + new Vector3(0f, 0f, 4f));
		grunt.chanceToDropOrb = 1f;
		arrange(hammer, grunt);
		Run("frames 1");
		grunt.TakeDamage(10);
		return hammer;
	}

	[Fact]
	public void ADeadEnemyScoresAndErruptsOrbsThatHealAndRefillAndDropsAWeapon()
	{
		// The hero first drops to 70 and a sword drop is made certain; the kill must count one
		// grunt, add 100 points, leave a cloned weapon on the ground and activate a health orb.
		Item hammer = KillAGruntBesideTheHammer((weapon, grunt) =>
		{
			melee.TakeDamage(30);
			grunt.swordDropChance = 1f;
		});
		Assert.True(Until(() => gm.gruntKills == 1, 120));
		Assert.Equal(100, gm.enemyKillPoints);
		Assert.Contains(GameObject.FindGameObjectsWithTag("Weapon"), w => w.name.EndsWith("(Clone)") && w.GetComponent<Item>().isOnGround);
		Assert.True(Until(() => gm.healthOrbs.Any(orb => orb.activeSelf), 30));

		// Health orbs bring the hero back from 70 to 80, and juice orbs fill the hammer to 3.
		Assert.True(Until(() => melee.healthPoints == 80, 600));
		Assert.True(Until(() => hammer.currentJuice == 3f, 600));
		Assert.Empty(Engine.Errors);

		// An eruption of juice alone heals nothing.
		hammer = KillAGruntBesideTheHammer((weapon, grunt) =>
		{
			// With no health erupts, the hammer still reaches 3 while the hero stays at 70.
			melee.TakeDamage(30);
			grunt.GetComponentInChildren<EruptOrbs>().numberOfHealthErupts = 0;
		});
		Assert.True(Until(() => hammer.currentJuice == 3f, 600));
		Assert.Equal(70, melee.healthPoints);

		// One of health alone refills nothing, unless its orbs are of both kinds.
		hammer = KillAGruntBesideTheHammer((weapon, grunt) =>
		{
			// With no juice erupts and every pooled health orb's inner Orb set to Both, the hero
			// heals to 80, and 240 frames later the hammer holds 2.
			melee.TakeDamage(30);
			grunt.GetComponentInChildren<EruptOrbs>().numberOfJuiceErupts = 0;
			foreach (GameObject orb in gm.healthOrbs)
				orb.transform.FindChild("Orb").GetComponent<Orb>().currentOrbType = OrbType.Both;
		});
		Assert.True(Until(() => melee.healthPoints == 80, 600));
		Run("frames 240");
		Assert.Equal(2f, hammer.currentJuice);
	}

	[Fact]
	public void KillPointsOfEachType()
	{
		Begin();
		// Points by EnemyType index, in the order of Spawn's prefab array: grunt 100, archer 200,
		// tanky 300, grenadier 150.
		int[] points = { 100, 200, 300, 150 };
		for (int type = 0; type < 4; type++)
		{
			int before = gm.enemyKillPoints;
			Enemy enemy = Spawn((Enemy.EnemyType)type, new Vector3(-20f + 10f * type, 1f, 20f));
			Run("frames 1");
			// Health is set to 0 directly; !enemy turns true once the object is destroyed, since a
			// destroyed Unity object compares to false.
			enemy.healthPoints = 0;
			Assert.True(Until(() => !enemy, 120));
			Assert.Equal(points[type], gm.enemyKillPoints - before);
		}
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { gm.gruntKills, gm.archerKills, gm.tankyKills, gm.grenadierKills });
	}

	[Fact]
	public void ADepletedWeaponTakesNoJuice()
	{
		Item hammer = KillAGruntBesideTheHammer((weapon, grunt) =>
		{
			// The hammer is emptied and marked depleted: juice orbs still appear and all go out,
			// yet its juice stays 0.
			weapon.currentJuice = 0f;
			weapon.isDepleted = true;
		});
		Assert.True(Until(() => gm.juiceOrbs.Any(orb => orb.activeSelf), 120));
		Assert.True(Until(() => gm.juiceOrbs.All(orb => !orb.activeSelf), 600));
		Assert.Equal(0f, hammer.currentJuice);
	}
}

public class BossTests : Arena
{
	/// <summary>
	/// Collects each distinct attack state frame by frame, and stops early once the boss is
	/// destroyed.
	/// </summary>
	List<Boss.AttackState> Watch(Boss boss, int frames)
	{
		List<Boss.AttackState> seen = new List<Boss.AttackState>();
		for (int i = 0; i < frames && boss; i++)
		{
			Host.Frames(1);
			if (boss && !seen.Contains(boss.currentAttackState))
				seen.Add(boss.currentAttackState);
		}
		return seen;
	}

	[Fact]
	public void TheIceBossBitesStompsAndChargesButNeverTeleports()
	{
		Begin();
		SendAway(range);
		Boss boss = SpawnBoss(Boss.BossType.Ice, melee.transform.position + new Vector3(0f, 0f, 8f));
		// Short cooldowns bring every attack within the 900 watched frames; with teleport at 1,
		// its absence is meaningful; 1000 health keeps the hero alive.
		boss.stompCoolDown = 3f;
		boss.chargeCoolDown = 6f;
		boss.teleportCoolDown = 1f;
		melee.healthLimit = melee.healthPoints = 1000;
		// It slows as it comes within 7 of the hero, never faster than walking.
		Vector3 from = boss.transform.position;
		Run("frames 30");
		// Over 30 frames the boss must come at least 0.5 nearer, but no more than walkSpeed * 0.5.
		Assert.InRange(from.z - boss.transform.position.z, 0.5f, boss.walkSpeed * 0.5f);
		List<Boss.AttackState> seen = Watch(boss, 900);
		Assert.Contains(Boss.AttackState.Basic, seen);
		Assert.Contains(Boss.AttackState.Stomping, seen);
		Assert.Contains(Boss.AttackState.Charging, seen);
		Assert.DoesNotContain(Boss.AttackState.Teleport, seen);
		Assert.True(melee.healthPoints < 1000);

		// On ground raised off zero, a grounded boss that a hit knocks back stops and stays down.
		Begin(arrange: () => gm.ground.transform.position = new Vector3(0f, 1f, 0f));
		// The arrange callback ran before Begin's first frames, so the ground stood at y 1 from
		// the start.
		boss = SpawnBoss(Boss.BossType.Ice, melee.transform.position + new Vector3(0f, 0f, 20f));
		Run("frames 60");
		// A large sideways push after 60 settled frames; ten frames later the velocity must be
		// under 0.01.
		boss.rigidbody.AddForce(new Vector3(5000f, 0f, 0f));
		Run("frames 10");
		Assert.True(boss.rigidbody.velocity.magnitude < 0.01f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FireAndLightningBossesTeleportWithTheShadowAndTheFireTrailBurns()
	{
		Begin();
		SendAway(range);
		Boss boss = SpawnBoss(Boss.BossType.Fire, melee.transform.position + new Vector3(0f, 0f, 10f));
		boss.teleportCoolDown = 1f;
		// A fire trail must appear within 60 frames; the teleport shows the shadow projection a
		// frame later and hides it when the state returns to None.
		Assert.True(Until(() => gm.fireTrails.Any(t => t.activeSelf), 60));
		Assert.True(Until(() => boss.currentAttackState == Boss.AttackState.Teleport, 300));
		Run("frames 1");
		Assert.True(gm.shadowProjection.activeSelf);
		Assert.True(Until(() => boss.currentAttackState == Boss.AttackState.None, 120));
		Assert.False(gm.shadowProjection.activeSelf);
		// The hero must catch fire within 600 frames and carry a Burn.
		Assert.True(Until(() => melee.GetIsFired(), 600));
		Assert.NotNull(melee.GetComponentInChildren<Burn>());

		Begin();
		boss = SpawnBoss(Boss.BossType.Lightning, melee.transform.position + new Vector3(0f, 0f, 10f));
		boss.teleportCoolDown = 1f;
		Assert.True(Until(() => boss.currentAttackState == Boss.AttackState.Teleport, 300));
		// The lightning boss teleports the same way, but no fire trail is active.
		Assert.DoesNotContain(gm.fireTrails, t => t.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABossKillAddsItsPointsAndCounter()
	{
		Begin();
		Boss boss = SpawnBoss(Boss.BossType.Ice, melee.transform.position + new Vector3(0f, 0f, 20f));
		// maxTimeForBonus is 0 before the kill by full health; two frames later the boss is gone,
		// and the totals are exactly 1000 boss points and one kill counted.
		boss.maxTimeForBonus = 0f;
		Run("frames 2");
		boss.TakeDamage(boss.healthPoints);
		Run("frames 2");
		Assert.False(boss);
		Assert.Equal(1000, gm.bossKillPoints);
		Assert.Equal(1, gm.gobbleIceKill);
		Assert.Contains("Boss Killed", Drawn("Label"));
	}
}
