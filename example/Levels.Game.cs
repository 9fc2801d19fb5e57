// The host's level 1, the game: the arena, the two heroes, camera, HUD, the spawner with its ten
// waves, weapons, and every prefab the scripts instantiate (pools, enemies, bosses, effects).
// Values are the plainest that let each job run; art and sounds are blank placeholders.
using UnityEngine;

public static partial class Levels
{
	/// <summary>The rocket the turret prototype would fire; nothing in the game shoots it.</summary>
	public static GameObject RocketPrefab;

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	static GameObject Prefab(GameObject go) { return Engine.Prefab(go); }

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static Rigidbody Body(GameObject go, float mass, bool gravity = true)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = mass;
		body.useGravity = gravity;
		body.constraints = RigidbodyConstraints.FreezeRotation;
		return body;
	}

	static ParticleSystem Particles(string name, GameObject parent)
	{
		return Make(name, "Untagged", parent).AddComponent<ParticleSystem>();
	}

	static Renderer Look(GameObject go, int materials = 1)
	{
		Renderer renderer = go.AddComponent<Renderer>();
		renderer.sharedMaterials = new Material[materials];
		for (int i = 0; i < materials; i++)
			renderer.sharedMaterials[i] = new Material { name = go.name + i };
		return renderer;
	}

	static AudioClip Clip(string name, float seconds) { return new AudioClip(name, seconds); }

	/// <summary>The plainest controller's base layer: the default state, and Dead while the
	/// health parameter is below 1.</summary>
	static Animator Animations(GameObject model, string baseLayer, string idle, string dead, string health)
	{
		Animator animator = model.AddComponent<Animator>();
		animator.AddLayer(baseLayer, idle);
		animator.AddTransition(0, idle, dead, a => a.GetInteger(health) < 1);
		animator.AddTransition(0, dead, idle, a => a.GetInteger(health) >= 1);
		return animator;
	}

	/// <summary>A layer that flinches while Flinch is set, for at least 0.3 s.</summary>
	static void Flinching(Animator animator, string layerName)
	{
		int flinch = animator.AddLayer(layerName, "Nothing");
		animator.AddTransition(flinch, "Nothing", "Flinch", a => a.GetBool("Flinch"));
		animator.AddTransition(flinch, "Flinch", "Nothing", a => !a.GetBool("Flinch"), 0.3f);
	}

	static void Game()
	{
		LayerMask.names["Detection Sphere"] = 8;
		LayerMask.names["Enviroment"] = 9;

		GameObject manager = Make("GameManager", "Game Manager");
		manager.transform.position = V(0f, -30f, 0f);
		GameManager gm = manager.AddComponent<GameManager>();

		GameObject ground = Make("Ground", "Ground");
		ground.layer = 9;
		Box(ground, V(100f, 1f, 100f)).center = V(0f, -0.5f, 0f);
		gm.ground = ground;

		// Element effects that weapons and shots put on what they hit.
		GameObject burn = Prefab(Make("Burn"));
		burn.AddComponent<ParticleSystem>();
		burn.AddComponent<Burn>();
		GameObject ice = Prefab(Make("Ice"));
		ice.AddComponent<ParticleSystem>();
		ice.AddComponent<Ice>();
		GameObject stun = Prefab(Make("Stun"));
		stun.AddComponent<ParticleSystem>();
		stun.AddComponent<Stun>();
		stun.AddComponent<Lightning>();

		// The heroes, and the weapons lying near them.
		Character melee = Hero("Melee Hero", PlayerClass.Melee, PlayerOrAI.Player, V(-2f, 1f, 0f));
		Character range = Hero("Range Hero", PlayerClass.Range, PlayerOrAI.AI, V(2f, 1f, 0f));
		gm.meleeCharacterObject = melee.gameObject;
		gm.meleeCharacterScript = melee;
		gm.rangeCharacterObject = range.gameObject;
		gm.rangeCharacterScript = range;
		gm.minItemDistance = 3f;
		gm.selectionPyramidHeight = 3f;
		GameObject[] weapons = WeaponSet(burn, ice, stun);
		Lying(weapons, WeaponType.Sword, WeaponEffect.None, V(-2f, 0.25f, 2f));
		Lying(weapons, WeaponType.Hammer, WeaponEffect.Fire, V(-6f, 0.25f, 2f));
		Lying(weapons, WeaponType.Axe, WeaponEffect.Ice, V(-10f, 0.25f, 2f));
		Lying(weapons, WeaponType.MagicWeapon1, WeaponEffect.None, V(2f, 0.25f, 2f));
		Lying(weapons, WeaponType.MagicWeapon2, WeaponEffect.Lightning, V(6f, 0.25f, 2f));
		Lying(weapons, WeaponType.MagicWeapon3, WeaponEffect.Fire, V(10f, 0.25f, 2f));

		GameObject camera = Make("Main Camera", "MainCamera");
		camera.transform.position = V(0f, 6f, -5f);
		camera.AddComponent<Camera>();
		camera.AddComponent<GameCamera>();
		camera.AddComponent<AudioSource>().clip = Clip("CameraMusic", 60f);

		GameObject hud = Make("HUD");
		Hud(hud.AddComponent<HudGUI>());
		gm.HudGUIObject = hud;

		GameObject audio = Make("AudioManager");
		Music(audio.AddComponent<GameplayAudioManager>(), manager);
		gm.gameAudioManagerObject = audio;

		// Pools the GameManager fills in Start.
		gm.numProjectiles = 10;
		gm.numBombs = 5;
		gm.numFire = 10;
		gm.numberOfHealthOrbs = 10;
		gm.numberOfJuiceOrbs = 10;
		gm.magicBall1Prefab = Shot("MagicBall1", MagicType.None, null);
		gm.fireBall1Prefab = Shot("FireBall1", MagicType.Fire, burn);
		gm.iceBall1Prefab = Shot("IceBall1", MagicType.Ice, ice);
		gm.lightningBall1Prefab = Shot("LightningBall1", MagicType.Lightning, stun);
		gm.magicBall2Prefab = Shot("MagicBall2", MagicType.None, null);
		gm.fireBall2Prefab = Shot("FireBall2", MagicType.Fire, burn);
		gm.iceBall2Prefab = Shot("IceBall2", MagicType.Ice, ice);
		gm.lightningBall2Prefab = Shot("LightningBall2", MagicType.Lightning, stun);
		gm.magicBall3Prefab = Shot("MagicBall3", MagicType.None, null);
		gm.fireBall3Prefab = Shot("FireBall3", MagicType.Fire, burn);
		gm.iceBall3Prefab = Shot("IceBall3", MagicType.Ice, ice);
		gm.lightningBall3Prefab = Shot("LightningBall3", MagicType.Lightning, stun);
		gm.arrowPlayerPrefab = Shot("PlayerArrow", MagicType.None, null);
		gm.arrowEnemyPrefab = Shot("EnemyArrow", MagicType.None, null);
		gm.healthOrbPrefab = OrbPrefab("HealthOrb", OrbType.Health);
		gm.juiceOrbPrefab = OrbPrefab("JuiceOrb", OrbType.SheldonJuice);
		gm.bombPrefab = Bomb();
		gm.fireTrailPrefab = FireTrailPrefab(burn);
		gm.shadowProjectionPrefab = Prefab(Make("ShadowProjection"));
		gm.shadowProjectionPrefab.AddComponent<ParticleSystem>();
		gm.pyramidPrefab = Prefab(Make("SelectionPyramid"));
		Look(gm.pyramidPrefab);

		GameObject spawner = Make("EnemySpawner", "EnemySpawnManager");
		Spawner(spawner.AddComponent<EnemySpawner>(), weapons);
		gm.enemySpawnerObject = spawner;
		for (int i = 0; i < 8; i++)
		{
			double angle = i * System.Math.PI / 4;
			GameObject point = Make("SpawnPoint" + i, "SpawnPoint");
			point.transform.position = V(28f * (float)System.Math.Cos(angle), 0f, 28f * (float)System.Math.Sin(angle));
			point.AddComponent<SpawnPoint>();
			Look(point);
		}

		// The cloud the heroes start on; its barriers turn solid when the game starts.
		GameObject cloud = Make("StartCloud");
		cloud.transform.position = V(0f, 20f, 0f);
		Box(cloud, V(10f, 1f, 10f), true);
		StartCloudDelete start = cloud.AddComponent<StartCloudDelete>();
		start.spawnType = SpawnType.TimedWaves;
		start.obj1 = Wall("Barrier North", V(0f, 2f, 45f), V(90f, 4f, 1f));
		start.obj2 = Wall("Barrier East", V(45f, 2f, 0f), V(1f, 4f, 90f));
		start.obj3 = Wall("Barrier West", V(-45f, 2f, 0f), V(1f, 4f, 90f));

		Wall("Pillar", V(15f, 3f, 15f), V(2f, 6f, 2f)).tag = "Pillar";
		Wall("Pillar", V(-15f, 3f, -15f), V(2f, 6f, 2f)).tag = "Pillar";
		Scenery(manager, burn);
	}

	static GameObject Wall(string name, Vector3 position, Vector3 size)
	{
		GameObject wall = Make(name);
		wall.transform.position = position;
		Box(wall, size);
		return wall;
	}

	static Character Hero(string name, PlayerClass heroClass, PlayerOrAI control, Vector3 position)
	{
		GameObject go = Make(name, "Character");
		go.transform.position = position;
		Body(go, 1f);
		Box(go, V(1f, 2f, 1f));
		Character hero = go.AddComponent<Character>();
		go.AddComponent<ComboSystem>();
		go.AddComponent<EnemyDetection>();
		Make("ShotSpot", "Untagged", go).AddComponent<ShotSpot>().transform.localPosition = V(0f, 0f, 1f);
		GameObject hand = Make("Hand", "Untagged", go);
		hand.transform.localPosition = V(0.5f, 0f, 0f);
		hand.AddComponent<CurrentEquip>();
		Make("WeaponPosition", "Weapon Position", hand);

		GameObject model = Make("Model", "Untagged", go);
		hero.mesh = Look(model, 3);
		hero.characterModel = model;
		Animator animator = Animations(model, "Base Layer", "Idle", "Dead", "HitPoints");
		// Layer2 holds the attacks: the combo steps, and Cast while Cast0 is set.
		int attack = animator.AddLayer("Layer2", "Nothing");
		Combo(animator, attack, "Sword", 3, hand.transform);
		Combo(animator, attack, "Hammer", 4, hand.transform);
		Combo(animator, attack, "Axe", 4, hand.transform);
		animator.AddTransition(attack, "Nothing", "Cast", a => a.GetBool("Cast0"));
		animator.AddTransition(attack, "Cast", "Nothing", a => !a.GetBool("Cast0"));
		Flinching(animator, "Layer3");
		hero.juiceUpParticleObject = Particles("JuiceUp", go).gameObject;

		hero.currentCharacterClass = heroClass;
		hero.togglePlayerAI = control;
		hero.holdMouseButton = true;
		hero.healthLimit = 100;
		hero.moveSpeedAI = 6f;
		hero.attackDistanceAI = 2f;
		hero.fleeTimeAI = 5f;
		hero.rangeRangeA = 15f;
		hero.rangeRangeB = 20f;
		hero.rangeRangeC = 25f;
		hero.rangeSpeedA = 0.3f;
		hero.rangeSpeedB = 0.5f;
		hero.rangeSpeedC = 0.4f;
		hero.rangeAttackStrengthA = 2;
		hero.rangeAttackStrengthB = 3;
		hero.rangeAttackStrengthC = 4;
		hero.rangeAttackBufferB = 0.8f;
		hero.rangeAttackBufferC = 1f;
		return hero;
	}

	/// <summary>Step 0 from Nothing, each later step from the one before, each step back to
	/// Nothing when its time is up. Each step swings the hand out a unit, so the weapon it holds
	/// reaches 2 ahead of the hero while attacking and 1 at rest.</summary>
	static void Combo(Animator animator, int layer, string weapon, int steps, Transform hand)
	{
		for (int i = 0; i < steps; i++)
		{
			string step = weapon + i;
			animator.AddTransition(layer, i == 0 ? "Nothing" : weapon + (i - 1), step, a => a.GetBool(step));
			animator.AddTransition(layer, step, "Nothing", null, 0.5f);
			animator.AddPose(layer, step, hand, V(0.5f, 0f, 1f));
		}
	}

	static readonly WeaponType[] Kinds = { WeaponType.Axe, WeaponType.Hammer, WeaponType.Sword, WeaponType.MagicWeapon1, WeaponType.MagicWeapon2, WeaponType.MagicWeapon3 };
	static readonly string[] KindNames = { "Axe", "Hammer", "Sword", "Short Wand", "Ranged Rod", "Long Staff" };

	/// <summary>A prefab of every weapon kind and element, in the order of Enemy's drop table:
	/// axe, hammer, sword, then the three magic weapons, each plain, fire, ice and lightning.</summary>
	static GameObject[] WeaponSet(GameObject burn, GameObject ice, GameObject stun)
	{
		GameObject[] set = new GameObject[24];
		for (int i = 0; i < set.Length; i++)
		{
			WeaponEffect element = (WeaponEffect)(i % 4);
			GameObject go = Prefab(Make((element == WeaponEffect.None ? "" : element + " ") + KindNames[i / 4], "Weapon"));
			Box(go, V(0.5f, 0.5f, 1.5f)).center = V(0f, 0f, 0.25f);
			Body(go, 1f);
			Item item = go.AddComponent<Item>();
			item.currentWeaponType = Kinds[i / 4];
			item.currentWeaponEffect = element;
			item.damage = i / 4 == 1 ? 5 : (i / 4 == 0 ? 4 : 3);
			item.juiceToActivate = 5f;
			item.juiceDecrementPerSecond = 1f;
			item.burnObjectPrefab = burn;
			item.iceObjectPrefab = ice;
			item.lightningObjectPrefab = stun;
			item.iceDamageModifier = 0.5f;
			item.lifeSpan = 20f;
			GameObject model = Make("Model", "Item", go);
			Look(model);
			model.AddComponent<MC_AutoRotate>().rotation = V(0f, 90f, 0f);
			set[i] = go;
		}
		return set;
	}

	/// <summary>A weapon lying in the level, kept for as long as a game lasts.</summary>
	static void Lying(GameObject[] set, WeaponType kind, WeaponEffect element, Vector3 position)
	{
		GameObject prefab = set[System.Array.IndexOf(Kinds, kind) * 4 + (int)element];
		GameObject weapon = (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
		weapon.name = prefab.name;
		weapon.GetComponent<Item>().lifeSpan = 3600f;
	}

	static void Hud(HudGUI hud)
	{
		hud.lifeBarBackground = Art("LifeBarBackground", 550, 120);
		hud.lifeBar = Art("LifeBar", 388, 40);
		hud.lifeBarLag = Art("LifeBarLag", 388, 40);
		hud.weaponBarBackground = Art("RangePanelJuice", 375, 375);
		hud.weaponBarBackground1 = Art("MeleePanelJuice", 375, 375);
		hud.weaponBarBackground2 = Art("MeleePanel", 375, 375);
		hud.weaponBarBackground3 = Art("RangePanel", 375, 375);
		hud.weaponHeatBar = Art("HeatBar", 242, 17);
		hud.weaponJuiceBar = Art("JuiceBar", 32, 213);
		hud.weaponHeatedBar = Art("OverheatBar", 242, 17);
		hud.elmNone = Art("ElementNone", 375, 375);
		hud.elmFire = Art("ElementFire", 375, 375);
		hud.elmIce = Art("ElementIce", 375, 375);
		hud.elmLig = Art("ElementLightning", 375, 375);
		hud.cent = Art("WaveBox", 283, 156);
		hud.dmgBcg = Art("DamageBackground", 35, 37);
		hud.plyDmgBcg = Art("HeroDamageBackground", 37, 39);
		hud.font = hud.fontDmg = hud.fontPlyDmg = hud.fontPlyHeal = hud.fontPlyJui = hud.fontUI = new GUIStyle();
		hud.sizePause = 0.6f;
	}

	static void Music(GameplayAudioManager music, GameObject manager)
	{
		music.gameManagerObject = manager;
		music.clipNoCombatLoop = Clip("CalmLoop", 30f);
		music.clipIceOne = Clip("IceIntro", 8f);
		music.clipIceLoop = Clip("IceLoop", 30f);
		music.clipIceBossLoop = Clip("IceBossLoop", 30f);
		music.clipElecOne = Clip("ElectricIntro", 8f);
		music.clipElecLoop = Clip("ElectricLoop", 30f);
		music.clipElecBossLoop = Clip("ElectricBossLoop", 30f);
		music.clipFireOne = Clip("FireIntro", 8f);
		music.clipFireLoop = Clip("FireLoop", 30f);
		music.clipFireBossLoop = Clip("FireBossLoop", 30f);
		music.onHitEnemyClip = Clip("EnemyHit", 0.5f);
		music.onHitCharacterClip = Clip("HeroHit", 0.5f);
		music.normalCastClip = Clip("Cast", 0.5f);
		music.fireCastsClip = Clip("FireCast", 0.5f);
		music.snowCastsClip = Clip("SnowCast", 0.5f);
		music.electricCastClip = Clip("ElectricCast", 0.5f);
		music.orbAbsorbClip = Clip("OrbAbsorb", 0.5f);
		music.amountOfEnemyHits = music.amountOfNormalCasts = music.amountOfFireCasts = 3;
		music.amountOfSnowCasts = music.amountOfElectricCasts = music.amountOfAbsorbClips = 3;
	}

	static GameObject Shot(string name, MagicType element, GameObject effect)
	{
		GameObject go = Prefab(Make(name));
		Box(go, V(0.5f, 0.5f, 0.5f), true);
		go.AddComponent<ParticleSystem>();
		Projectile shot = go.AddComponent<Projectile>();
		shot.currentMagicType = element;
		if (element == MagicType.Fire)
			shot.burnObjectPrefab = effect;
		else if (element == MagicType.Ice)
			shot.iceObjectPrefab = effect;
		else if (element == MagicType.Lightning)
			shot.lightningObjectPrefab = effect;
		shot.iceDamageModifier = 0.5f;
		return go;
	}

	/// <summary>The root falls and lands; the child's trigger is what the hero touches.</summary>
	static GameObject OrbPrefab(string name, OrbType type)
	{
		GameObject go = Prefab(Make(name));
		Body(go, 1f);
		Box(go, V(0.5f, 0.5f, 0.5f));
		go.AddComponent<ParticleSystem>();
		GameObject child = Make("Orb", "Untagged", go);
		Box(child, V(1.5f, 1.5f, 1.5f), true);
		Orb orb = child.AddComponent<Orb>();
		orb.currentOrbType = type;
		orb.healAmount = 10;
		orb.flyToPlayerSpeed = 10f;
		orb.radiusCheck = 8f;
		return go;
	}

	static GameObject Bomb()
	{
		GameObject go = Prefab(Make("Bomb"));
		// Thrown with a force of 50 per unit of distance, a bomb this heavy lands short of its
		// target by less than its blast radius.
		Body(go, 1.2f);
		Box(go, V(0.5f, 0.5f, 0.5f));
		Look(go);
		go.AddComponent<ParabolicProjectile>().explosionForce = 50f;
		Particles("OnExplodeEFX", go).gameObject.SetActive(false);
		return go;
	}

	static GameObject FireTrailPrefab(GameObject burn)
	{
		GameObject go = Prefab(Make("FireTrail"));
		Box(go, V(2f, 1f, 2f), true);
		Particles("Flames", go);
		FireTrail trail = go.AddComponent<FireTrail>();
		trail.burnObjectPrefab = burn;
		trail.lifeSpan = 3f;
		trail.damagePerSecondFire = 1;
		trail.burnDuration = 3f;
		return go;
	}
}
