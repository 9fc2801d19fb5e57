// The host's level 1, continued: the spawner and its ten waves, the enemy and boss prefabs, and
// the scenery (environment, grid, kill zone, ice wall, the rocket prefab).
using UnityEngine;

public static partial class Levels
{
	static void Spawner(EnemySpawner spawner, GameObject[] weapons)
	{
		// The spawner idles until the start cloud gives it its mode.
		spawner.curSpawnType = SpawnType.EnemyTypeSurvival;
		spawner.curWave = new EnemyWave();
		// Grunts, archers, tankies, grenadiers, ice, fire and lightning bosses, duration, cooldown.
		spawner.Waves = new[]
		{
			new EnemyWave(2, 0, 0, 0, 0, 0, 0, 20f, 10f),
			new EnemyWave(2, 1, 0, 0, 0, 0, 0, 20f, 10f),
			new EnemyWave(2, 1, 0, 1, 0, 0, 0, 20f, 10f),
			new EnemyWave(2, 1, 1, 0, 0, 0, 0, 20f, 10f),
			new EnemyWave(1, 0, 0, 0, 1, 0, 0, 20f, 10f),
			new EnemyWave(3, 1, 0, 1, 0, 0, 0, 20f, 10f),
			new EnemyWave(2, 1, 1, 1, 0, 0, 0, 20f, 10f),
			new EnemyWave(0, 0, 0, 0, 0, 0, 1, 20f, 10f),
			new EnemyWave(3, 1, 1, 1, 0, 0, 0, 20f, 10f),
			new EnemyWave(0, 0, 0, 0, 0, 1, 0, 20f, 10f)
		};
		spawner.offsetBoss = Vector3.zero;
		spawner.MeleeGrunt = EnemyPrefab("Grunt", Enemy.EnemyType.MeleeGrunt, weapons);
		spawner.Archer = EnemyPrefab("Archer", Enemy.EnemyType.Archer, weapons);
		spawner.Tanky = EnemyPrefab("Tanky", Enemy.EnemyType.Tanky, weapons);
		spawner.Grenadier = EnemyPrefab("Grenadier", Enemy.EnemyType.Grenadier, weapons);
		spawner.IceBoss = BossPrefab("Ice Boss", Boss.BossType.Ice);
		spawner.FireBoss = BossPrefab("Fire Boss", Boss.BossType.Fire);
		spawner.LightningBoss = BossPrefab("Lightning Boss", Boss.BossType.Lightning);
	}

	static GameObject EnemyPrefab(string name, Enemy.EnemyType type, GameObject[] weapons)
	{
		GameObject go = Prefab(Make(name, "Enemy"));
		Body(go, 10f);
		Box(go, V(1f, 2f, 1f));
		Enemy enemy = go.AddComponent<Enemy>();
		enemy.currentEnemyType = type;

		GameObject model = Make("Model", "Untagged", go);
		enemy.thisModel = model;
		enemy.mesh = Look(model);
		enemy.animator = Animations(model, "Base Layer " + name, "Idle", "Death", "Health");
		Flinching(enemy.animator, name + " Layer2");
		enemy.bloodParticle = Particles("Blood", go);
		enemy.bloodEmitAmount = 10;
		enemy.shotSpotObject = Make("ShotSpot", "Untagged", go);
		enemy.shotSpotObject.transform.localPosition = V(0f, 0.5f, 1f);
		enemy.shotSpotObject.AddComponent<ShotSpot>();
		GameObject death = Make("OnDeathEFX", "Untagged", go);
		death.AddComponent<ParticleSystem>();
		death.AddComponent<DestroyParticle>().destroyTime = 2f;
		death.SetActive(false);
		EruptOrbs orbs = Make("OrbErrupter", "Untagged", go).AddComponent<EruptOrbs>();
		orbs.numberOfHealthErupts = 1;
		orbs.numberOfJuiceErupts = 2;
		orbs.timeToErupt = 0.2f;
		orbs.maxForce = 200f;
		orbs.lifeSpan = 8f;
		GameObject sphere = Make("DetectionSphere", "Untagged", go);
		sphere.layer = 8;
		SphereCollider reach = sphere.AddComponent<SphereCollider>();
		reach.radius = 1.5f;
		reach.isTrigger = true;
		sphere.AddComponent<DetectionSphere>();

		enemy.walkSpeed = 4f;
		enemy.strafeSpeed = 2f;
		enemy.backstepSpeed = 2f;
		enemy.attackStrength = 5;
		enemy.attackRange = 2f;
		enemy.attackDelay = 1.5f;
		enemy.healthPoints = enemy.healthLimit = 10;
		enemy.hesitateDistance = 6f;
		enemy.hesitateTime = 1f;
		enemy.hesitateChance = 0.05f;
		enemy.animTimer = 0.3f;
		enemy.flinchTimer = 0.5f;
		enemy.chanceToDropOrb = 0.75f;
		enemy.timeToDisappear = 1f;
		switch (type)
		{
			case Enemy.EnemyType.Archer:
				enemy.walkSpeed = 3.5f;
				enemy.attackStrength = 4;
				enemy.attackRange = 14f;
				enemy.evadeDistance = 6f;
				enemy.attackDelay = 2f;
				enemy.healthPoints = enemy.healthLimit = 8;
				break;
			case Enemy.EnemyType.Tanky:
				enemy.walkSpeed = 2.5f;
				enemy.attackStrength = 10;
				enemy.attackRange = 2.5f;
				enemy.attackDelay = 2f;
				enemy.healthPoints = enemy.healthLimit = 30;
				break;
			case Enemy.EnemyType.Grenadier:
				enemy.walkSpeed = 3f;
				enemy.attackStrength = 8;
				enemy.attackRange = 12f;
				enemy.evadeDistance = 6f;
				enemy.attackDelay = 3f;
				break;
		}
		Drops(enemy, weapons);
		return go;
	}

	/// <summary>Plain weapons drop at a 10% roll and elemental ones at 5%.</summary>
	static void Drops(Enemy e, GameObject[] w)
	{
		e.AxePrefab = w[0]; e.AxeFirePrefab = w[1]; e.AxeIcePrefab = w[2]; e.AxeLightningPrefab = w[3];
		e.HammerPrefab = w[4]; e.HammerFirePrefab = w[5]; e.HammerIcePrefab = w[6]; e.HammerLightningPrefab = w[7];
		e.SwordPrefab = w[8]; e.SwordFirePrefab = w[9]; e.SwordIcePrefab = w[10]; e.SwordLightningPrefab = w[11];
		e.MagicWeapon1Prefab = w[12]; e.MagicWeapon1FirePrefab = w[13]; e.MagicWeapon1IcePrefab = w[14]; e.MagicWeapon1LightningPrefab = w[15];
		e.MagicWeapon2Prefab = w[16]; e.MagicWeapon2FirePrefab = w[17]; e.MagicWeapon2IcePrefab = w[18]; e.MagicWeapon2LightningPrefab = w[19];
		e.MagicWeapon3Prefab = w[20]; e.MagicWeapon3FirePrefab = w[21]; e.MagicWeapon3IcePrefab = w[22]; e.MagicWeapon3LightningPrefab = w[23];
		e.axeDropChance = e.hammerDropChance = e.swordDropChance = 0.1f;
		e.magic1DropChance = e.magic2DropChance = e.magic3DropChance = 0.1f;
		e.axeFireDropChance = e.axeIceDropChance = e.axeLightningDropChance = 0.05f;
		e.hammerFireDropChance = e.hammerIceDropChance = e.hammerLightningDropChance = 0.05f;
		e.swordFireDropChance = e.swordIceDropChance = e.swordLightningDropChance = 0.05f;
		e.magic1FireDropChance = e.magic1IceDropChance = e.magic1LightningDropChance = 0.05f;
		e.magic2FireDropChance = e.magic2IceDropChance = e.magic2LightningDropChance = 0.05f;
		e.magic3FireDropChance = e.magic3IceDropChance = e.magic3LightningDropChance = 0.05f;
	}

	static GameObject BossPrefab(string name, Boss.BossType type)
	{
		GameObject go = Prefab(Make(name, "Enemy"));
		Body(go, 50f);
		SphereCollider shell = go.AddComponent<SphereCollider>();
		shell.radius = 2f;
		shell.center = V(0f, 2f, 0f);
		Boss boss = go.AddComponent<Boss>();
		boss.currentBossType = type;

		GameObject model = Make("Model", "Untagged", go);
		boss.thisModel = model;
		boss.mesh = Look(model, 3);
		boss.animator = Animations(model, "Base Layer", "Boss Idle", "Dead", "Health");
		Flinching(boss.animator, "Layer2");
		boss.stunParticle = Particles("Stun", go);
		boss.biteParticle = Particles("Bite", go);
		boss.stompParticle = Particles("Stomp", go);
		boss.smokeParticle = Particles("Smoke", go);
		boss.castParticle = Particles("Cast", go);
		boss.deathParticle = Particles("Death", go).gameObject;
		boss.deathParticle.AddComponent<DestroyParticle>().destroyTime = 3f;

		boss.bossKillPoints = 1000;
		boss.maxTimeForBonus = 60f;
		boss.bossKillTimeBonus = 100;
		boss.walkSpeed = 3f;
		boss.healthPoints = boss.healthLimit = 60;
		boss.attackStrength = 10;
		boss.attackRange = 4f;
		boss.attackDelay = 2f;
		boss.chargeAttackRange = 15f;
		boss.chargeDistance = 12f;
		boss.chargeSpeed = 15f;
		boss.chargeDamage = 15;
		boss.chargeKnockBackForce = 500f;
		boss.chargeCoolDown = 8f;
		boss.stompRange = 6f;
		boss.stompDamage = 10;
		boss.stompAOERadius = 6f;
		boss.stompKnockBackForce = 300f;
		boss.stompCoolDown = 6f;
		boss.teleportRange = 25f;
		boss.teleportDamage = 15;
		boss.teleportAOERadius = 6f;
		boss.teleportKnockBackForce = 300f;
		boss.teleportCoolDown = 12f;
		boss.castTime = 1.5f;
		boss.stompAnimTime = 0.5f;
		boss.stunTime = 1.5f;
		return go;
	}

	static void Scenery(GameObject manager, GameObject burn)
	{
		EnviromentController environment = Make("Environment").AddComponent<EnviromentController>();
		environment.gameManagerObject = manager;
		environment.snowWeatherObject = Particles("Snow", null).gameObject;
		environment.lightningWeatherObject = Particles("Storm", null).gameObject;
		GameObject embers = Make("Embers");
		Particles("Embers A", embers).emissionRate = 20f;
		Particles("Embers B", embers).emissionRate = 20f;
		environment.fireWeatherObject = embers;
		environment.mainLight = Lamp("Main Light", 1f);
		environment.secondLightA = Lamp("Light A", 0.5f);
		environment.secondLightB = Lamp("Light B", 0.5f);
		environment.firstLightColor = new Color(0.8f, 0.9f, 1f);
		environment.secondLightColor = new Color(0.6f, 0.6f, 1f);
		environment.thirdLightColor = new Color(1f, 0.6f, 0.4f);

		GameObject area = Make("Graph", "Graph");
		area.layer = 9;
		area.transform.position = V(0f, 0.5f, 0f);
		Box(area, V(40f, 1f, 40f), true);
		GameObject node = Prefab(Make("Node", "Node"));
		node.layer = 9;
		Look(node);
		node.AddComponent<Node>();
		area.AddComponent<Graph>().nodePrefab = node;

		GameObject killZone = Make("KillZone");
		killZone.transform.position = V(0f, -10f, 0f);
		Box(killZone, V(300f, 2f, 300f), true);
		killZone.AddComponent<KillScript>();

		GameObject wall = Wall("IceWall", V(0f, 1f, -8f), V(4f, 2f, 1f));
		wall.AddComponent<IceWall>().decayTime = 10f;

		RocketPrefab = Prefab(Make("Rocket"));
		Body(RocketPrefab, 1f, false);
		Box(RocketPrefab, V(0.5f, 0.5f, 0.5f), true);
		SheldonProjectile rocket = RocketPrefab.AddComponent<SheldonProjectile>();
		rocket.attackStrength = 3;
		rocket.projectileSpeed = 10f;
		rocket.setTargets = SheldonProjectile.Targets.Enemies;
	}

	static GameObject Lamp(string name, float intensity)
	{
		GameObject go = Make(name);
		go.AddComponent<Light>().intensity = intensity;
		return go;
	}
}
