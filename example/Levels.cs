// The host's levels: it builds in code the objects, components, tags, prefabs and inspector values
// that the scripts of each level expect, as the engine would load them from the missing scenes.
// Art and sound are blank placeholders; the values are the plainest ones that let each job run.
using UnityEngine;

public static class Levels
{
	/// <summary>
	/// Indexed by level number in the same order as the cases of Build. Host's BuildLevel reads
	/// Names[level] only after Build returned true, so a new level needs both a case there and a
	/// name at the same index here.
	/// </summary>
	public static readonly string[] Names = { "main menu", "the game", "score screen", "high scores" };

	/// <summary>Builds a level's objects; false for a level that does not exist.</summary>
	public static bool Build(int level)
	{
		// Each case builds into the current scene and returns true. Any other number, such as 4 or
		// -1, builds nothing and returns false, which Host's BuildLevel reports as an empty scene.
		switch (level)
		{
			case 0:
				MainMenu();
				return true;
			case 1:
				Game();
				return true;
			case 2:
				ScoreScreen();
				return true;
			case 3:
				HighScores();
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Every object in the levels comes from here. The tag defaults to "Untagged", and with no
	/// parent the object stays at the root of the scene.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Only the name and the size are set; no pixels are written into the texture.
	/// </summary>
	static Texture2D Art(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>
	/// The menu gets a skin, the title texture, a portrait for each hero, and two clips: a 4 s
	/// intro and a 30 s loop.
	/// </summary>
	static void MainMenu()
	{
		Frontend menu = Make("Frontend").AddComponent<Frontend>();
		menu.customSkin = new GUISkin();
		menu.goblinProblemTitle = Art("Title", 512, 128);
		menu.meleeCharacterTexture = Art("MeleeHero", 200, 300);
		menu.rangeCharacterTexture = Art("RangeHero", 200, 300);
		menu.menuIntroClip = new AudioClip("MenuIntro", 4f);
		menu.menuLoopClip = new AudioClip("MenuLoop", 30f);
	}

	static void ScoreScreen()
	{
		BackEnd screen = Make("BackEnd").AddComponent<BackEnd>();
		screen.customSkin = new GUISkin();
		// Every label is a 300 x 30 row; Start places them, from the y of the first two rows.
		Rect row = new Rect(0f, 0f, 300f, 30f);
		screen.gruntKillsPosition = screen.archerKillsPosition = screen.grenadierKillsPosition = screen.tankyKillsPosition = row;
		screen.gobbleIceKillPosition = screen.gobbleFireKillPosition = screen.gobbleLightningKillPosition = row;
		screen.enemyKillPointsPosition = screen.bossKillPointsPosition = screen.characterBonusPosition = screen.totalPointsPosition = row;
		screen.gruntKillsPointsPosition = screen.archerKillsPointsPosition = screen.grenadierKillsPointsPosition = screen.tankyKillsPointsPosition = row;
		screen.gobbleIceKillPointsPosition = screen.gobbleFireKillPointsPosition = screen.gobbleLightningKillPointsPosition = row;
		screen.enemyKillPointsPointsPosition = screen.bossKillPointsPointsPosition = row;
		screen.characterBonusPointsPosition = screen.totalPointsPointsPosition = screen.youDiedPosition = row;
		// Only these four rects move off y = 0: the grunt and archer labels and their point
		// columns start at 40. Every other rect here keeps the origin and row's 300 x 30 size.
		screen.gruntKillsPosition.y = screen.archerKillsPosition.y = screen.gruntKillsPointsPosition.y = screen.archerKillsPointsPosition.y = 40f;
		// The name box and the main-menu button have sizes of their own, 200 x 30 and 150 x 40,
		// but also stay at the origin.
		screen.playNameBoxPosition = new Rect(0f, 0f, 200f, 30f);
		screen.mainMenuButton = new Rect(0f, 0f, 150f, 40f);
	}

	static void HighScores()
	{
		// The board gets a skin, 200 x 30 rects for its first name and first score, and a 150 x 40
		// main-menu button, all at the origin.
		HighScore board = Make("HighScore").AddComponent<HighScore>();
		board.mySkin = new GUISkin();
		board.firstNamePosition = new Rect(0f, 0f, 200f, 30f);
		board.firstScorePosition = new Rect(0f, 0f, 200f, 30f);
		board.mainMenuButton = new Rect(0f, 0f, 150f, 40f);
	}

	// Level 1, the game: the arena, the two heroes, camera, HUD, the spawner with its ten waves,
	// weapons, and every prefab the scripts instantiate (pools, enemies, bosses, effects).

	/// <summary>The rocket the turret prototype would fire; nothing in the game shoots it.</summary>
	public static GameObject RocketPrefab;

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	/// <summary>
	/// The builders pass each template object through here and keep configuring the object it
	/// returns, not the one they passed in.
	/// </summary>
	static GameObject Prefab(GameObject go) { return Engine.Prefab(go); }

	/// <summary>
	/// The box is solid by default. Callers pass true for the boxes meant as trigger zones, such as
	/// shots, the start cloud, the graph area and the kill zone.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Rotation is frozen so that collisions move a body without tipping it over. Gravity stays on
	/// unless a caller turns it off, as the rocket does.
	/// </summary>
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
		// With a null parent, as Scenery passes for the snow and storm weather, the emitter's
		// object sits at the scene root.
		return Make(name, "Untagged", parent).AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// The renderer gets one material slot per count, each named after the object plus its index,
	/// so a hero's Model gets Model0, Model1 and Model2.
	/// </summary>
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
		// Both transitions address layer 0, so this must be the animator's first layer. Hero,
		// EnemyPrefab and BossPrefab each call Animations before any other AddLayer on the model.
		Animator animator = model.AddComponent<Animator>();
		animator.AddLayer(baseLayer, idle);
		// Callers differ only in names: heroes pass Dead and HitPoints, enemies pass Death and
		// Health, and bosses pass Dead, Health and a Boss Idle state.
		animator.AddTransition(0, idle, dead, a => a.GetInteger(health) < 1);
		animator.AddTransition(0, dead, idle, a => a.GetInteger(health) >= 1);
		return animator;
	}

	/// <summary>A layer that flinches while Flinch is set, for at least 0.3 s.</summary>
	static void Flinching(Animator animator, string layerName)
	{
		// The index that AddLayer returns is used for the transitions, so this layer lands after
		// whatever layers the caller added first. The bool is always named Flinch, whatever the
		// layer is called.
		int flinch = animator.AddLayer(layerName, "Nothing");
		animator.AddTransition(flinch, "Nothing", "Flinch", a => a.GetBool("Flinch"));
		animator.AddTransition(flinch, "Flinch", "Nothing", a => !a.GetBool("Flinch"), 0.3f);
	}

	static void Game()
	{
		// Both names are registered before any object is put on layer 8 or 9. Layer 9 goes to the
		// ground, the graph area and its node prefab; layer 8 goes to each enemy's detection
		// sphere.
		LayerMask.names["Detection Sphere"] = 8;
		LayerMask.names["Enviroment"] = 9;

		GameObject manager = Make("GameManager", "Game Manager");
		manager.transform.position = V(0f, -30f, 0f);
		GameManager gm = manager.AddComponent<GameManager>();

		GameObject ground = Make("Ground", "Ground");
		ground.layer = 9;
		// The 1-high box is centred half a unit down, so its top face lies at y = 0, the height
		// that the heroes, weapons and walls are placed above.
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
		// The stun prefab carries both a Stun and a Lightning component. It is the object handed
		// out wherever a lightning effect is needed: weapons, lightning shots and the drop table.
		stun.AddComponent<Lightning>();

		// The heroes, and the weapons lying near them.
		Character melee = Hero("Melee Hero", PlayerClass.Melee, PlayerOrAI.Player, V(-2f, 1f, 0f));
		// The melee hero starts at x = -2 under the player's control, and the range hero at x = 2
		// under the AI.
		Character range = Hero("Range Hero", PlayerClass.Range, PlayerOrAI.AI, V(2f, 1f, 0f));
		gm.meleeCharacterObject = melee.gameObject;
		gm.meleeCharacterScript = melee;
		gm.rangeCharacterObject = range.gameObject;
		gm.rangeCharacterScript = range;
		gm.minItemDistance = 3f;
		gm.selectionPyramidHeight = 3f;
		// The set is built once and shared by the weapons lying in the level and, through Spawner,
		// by every enemy prefab's drop table.
		GameObject[] weapons = WeaponSet(burn, ice, stun);
		// Melee weapons lie at negative x and magic ones at positive x, 4 apart and 2 ahead in z.
		// Each hero therefore starts 2 units from a plain weapon of its own kind: the sword for
		// the melee hero and the Short Wand for the range hero.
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
		// Each elemental shot is paired with the effect prefab of its element. Plain shots and
		// arrows pass null, which Shot does not store.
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
		// Health and juice orbs come from the same builder and differ only in their OrbType.
		gm.healthOrbPrefab = OrbPrefab("HealthOrb", OrbType.Health);
		gm.juiceOrbPrefab = OrbPrefab("JuiceOrb", OrbType.SheldonJuice);
		gm.bombPrefab = Bomb();
		gm.fireTrailPrefab = FireTrailPrefab(burn);
		// The shadow projection is only an emitter, and the selection pyramid is only a renderer.
		gm.shadowProjectionPrefab = Prefab(Make("ShadowProjection"));
		gm.shadowProjectionPrefab.AddComponent<ParticleSystem>();
		gm.pyramidPrefab = Prefab(Make("SelectionPyramid"));
		Look(gm.pyramidPrefab);

		GameObject spawner = Make("EnemySpawner", "EnemySpawnManager");
		Spawner(spawner.AddComponent<EnemySpawner>(), weapons);
		gm.enemySpawnerObject = spawner;
		for (int i = 0; i < 8; i++)
		{
			// The eight points stand 45 degrees apart on a circle of radius 28 around the origin.
			// For example, i = 0 gives (28, 0, 0) and i = 2 gives about (0, 0, 28), well inside
			// the barriers at 45.
			double angle = i * System.Math.PI / 4;
			GameObject point = Make("SpawnPoint" + i, "SpawnPoint");
			point.transform.position = V(28f * (float)System.Math.Cos(angle), 0f, 28f * (float)System.Math.Sin(angle));
			point.AddComponent<SpawnPoint>();
			Look(point);
		}

		// The cloud the heroes start on; its barriers turn solid when the game starts.
		GameObject cloud = Make("StartCloud");
		cloud.transform.position = V(0f, 20f, 0f);
		// The cloud's box is a 10 x 1 x 10 trigger, 20 units above the ground's surface.
		Box(cloud, V(10f, 1f, 10f), true);
		StartCloudDelete start = cloud.AddComponent<StartCloudDelete>();
		start.spawnType = SpawnType.TimedWaves;
		// Only the north, east and west barriers are handed to the cloud script; the south one is
		// built the same way but is held by no script. Each barrier is 90 long and 4 high, centred
		// at y = 2 so it stands from 0 to 4. Together they close a 90 x 90 square inside the 100 x
		// 100 ground.
		start.obj1 = Wall("Barrier North", V(0f, 2f, 45f), V(90f, 4f, 1f));
		start.obj2 = Wall("Barrier East", V(45f, 2f, 0f), V(1f, 4f, 90f));
		start.obj3 = Wall("Barrier West", V(-45f, 2f, 0f), V(1f, 4f, 90f));
		Wall("Barrier South", V(0f, 2f, -45f), V(90f, 4f, 1f));

		// Wall creates its object with Make's default tag, so each pillar gets its Pillar tag
		// afterwards.
		Wall("Pillar", V(15f, 3f, 15f), V(2f, 6f, 2f)).tag = "Pillar";
		Wall("Pillar", V(-15f, 3f, -15f), V(2f, 6f, 2f)).tag = "Pillar";
		// Scenery also creates the prefab stored in RocketPrefab, so that field stays null until
		// level 1 is first built.
		Scenery(manager, burn);
	}

	static GameObject Wall(string name, Vector3 position, Vector3 size)
	{
		// The box uses the given full size and is centred on the object. No Rigidbody is added, so
		// the wall is a static collider.
		GameObject wall = Make(name);
		wall.transform.position = position;
		Box(wall, size);
		return wall;
	}

	static Character Hero(string name, PlayerClass heroClass, PlayerOrAI control, Vector3 position)
	{
		GameObject go = Make(name, "Character");
		go.transform.position = position;
		// The hero has a mass-1 body with rotation frozen, and a 1 x 2 x 1 box around its origin.
		Body(go, 1f);
		Box(go, V(1f, 2f, 1f));
		Character hero = go.AddComponent<Character>();
		go.AddComponent<ComboSystem>();
		go.AddComponent<EnemyDetection>();
		// The shot spot sits 1 unit ahead of the hero. The hand sits 0.5 along local x and carries
		// the WeaponPosition child tagged "Weapon Position".
		Make("ShotSpot", "Untagged", go).AddComponent<ShotSpot>().transform.localPosition = V(0f, 0f, 1f);
		GameObject hand = Make("Hand", "Untagged", go);
		hand.transform.localPosition = V(0.5f, 0f, 0f);
		hand.AddComponent<CurrentEquip>();
		Make("WeaponPosition", "Weapon Position", hand);

		GameObject model = Make("Model", "Untagged", go);
		// The model's renderer gets three materials, and the model object itself is stored as
		// characterModel.
		hero.mesh = Look(model, 3);
		hero.characterModel = model;
		Animator animator = Animations(model, "Base Layer", "Idle", "Dead", "HitPoints");
		// Layer2 holds the attacks: the combo steps, and Cast while Cast0 is set.
		int attack = animator.AddLayer("Layer2", "Nothing");
		// Sword gets three combo steps and Hammer and Axe four each, all on the attack layer. The
		// bools Sword0 to Sword2, Hammer0 to Hammer3 and Axe0 to Axe3 start those steps.
		Combo(animator, attack, "Sword", 3, hand.transform);
		Combo(animator, attack, "Hammer", 4, hand.transform);
		Combo(animator, attack, "Axe", 4, hand.transform);
		// Cast is entered and left on the same bool, with no minimum time, unlike the combo steps
		// and the flinch.
		animator.AddTransition(attack, "Nothing", "Cast", a => a.GetBool("Cast0"));
		animator.AddTransition(attack, "Cast", "Nothing", a => !a.GetBool("Cast0"));
		// The flinch layer is added last, after Base Layer and Layer2.
		Flinching(animator, "Layer3");
		hero.juiceUpParticleObject = Particles("JuiceUp", go).gameObject;

		// Only the class and the controller differ between the two heroes; every value below is
		// the same for both.
		hero.currentCharacterClass = heroClass;
		hero.togglePlayerAI = control;
		hero.holdMouseButton = true;
		hero.healthLimit = 100;
		hero.moveSpeedAI = 6f;
		hero.attackDistanceAI = 2f;
		hero.fleeTimeAI = 5f;
		// Range attacks A, B and C grow in reach from 15 to 25 and in strength from 2 to 4. Their
		// speed values are 0.3, 0.5 and 0.4, and only B and C get a buffer.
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
			// Each iteration declares its own step, so each lambda tests its own bool, such as
			// Sword1. A lambda capturing the loop counter instead would see the counter's final
			// value.
			string step = weapon + i;
			// A later step starts only from the step before it, so Hammer2 is reachable only
			// through Hammer0 and then Hammer1.
			animator.AddTransition(layer, i == 0 ? "Nothing" : weapon + (i - 1), step, a => a.GetBool(step));
			animator.AddTransition(layer, step, "Nothing", null, 0.5f);
			animator.AddPose(layer, step, hand, V(0.5f, 0f, 1f));
		}
	}

	/// <summary>
	/// Kinds and KindNames are parallel arrays: entry k names kind k. Their order, with axe first,
	/// fixes which block of four entries WeaponSet and Lying use for each kind.
	/// </summary>
	static readonly WeaponType[] Kinds = { WeaponType.Axe, WeaponType.Hammer, WeaponType.Sword, WeaponType.MagicWeapon1, WeaponType.MagicWeapon2, WeaponType.MagicWeapon3 };
	static readonly string[] KindNames = { "Axe", "Hammer", "Sword", "Short Wand", "Ranged Rod", "Long Staff" };

	/// <summary>A prefab of every weapon kind and element, in the order of Enemy's drop table:
	/// axe, hammer, sword, then the three magic weapons, each plain, fire, ice and lightning.</summary>
	static GameObject[] WeaponSet(GameObject burn, GameObject ice, GameObject stun)
	{
		// Six kinds times four elements gives 24 entries. Entry i has kind i / 4 and element value
		// i % 4; for example, i = 13 is kind 3, the Short Wand, with element value 1.
		GameObject[] set = new GameObject[24];
		for (int i = 0; i < set.Length; i++)
		{
			WeaponEffect element = (WeaponEffect)(i % 4);
			// The name is the kind's name with the element's name in front, left bare for None.
			// Every weapon is tagged Weapon.
			GameObject go = Prefab(Make((element == WeaponEffect.None ? "" : element + " ") + KindNames[i / 4], "Weapon"));
			Box(go, V(0.5f, 0.5f, 1.5f)).center = V(0f, 0f, 0.25f);
			Body(go, 1f);
			Item item = go.AddComponent<Item>();
			item.currentWeaponType = Kinds[i / 4];
			item.currentWeaponEffect = element;
			// Damage depends only on the kind: kind 1, the hammer, deals 5; kind 0, the axe, deals
			// 4; the sword and every magic weapon deal 3. The element does not change it.
			item.damage = i / 4 == 1 ? 5 : (i / 4 == 0 ? 4 : 3);
			item.juiceToActivate = 5f;
			item.juiceDecrementPerSecond = 1f;
			item.burnObjectPrefab = burn;
			item.iceObjectPrefab = ice;
			item.lightningObjectPrefab = stun;
			item.iceDamageModifier = 0.5f;
			// Every prefab gets a lifeSpan of 20; Lying raises it to 3600 on the copies it places
			// in the level.
			item.lifeSpan = 20f;
			// The visible model is a child tagged Item, with its MC_AutoRotate rotation set to (0,
			// 90, 0).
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
		// The index follows WeaponSet's rule, the kind's block times 4 plus the element value.
		// Hammer with element value 1 lands at 1 * 4 + 1 = 5, the entry Drops stores as
		// HammerFirePrefab. A kind missing from Kinds makes IndexOf return -1, which gives an
		// index before the start of the array.
		GameObject prefab = set[System.Array.IndexOf(Kinds, kind) * 4 + (int)element];
		GameObject weapon = (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
		// Setting the name makes the placed copy carry exactly the prefab's name.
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
		// One GUIStyle is created and assigned to all six font fields through the chained
		// assignment.
		hud.font = hud.fontDmg = hud.fontPlyDmg = hud.fontPlyHeal = hud.fontPlyJui = hud.fontUI = new GUIStyle();
		hud.sizePause = 0.6f;
	}

	static void Music(GameplayAudioManager music, GameObject manager)
	{
		// The audio manager gets the GameManager object directly, as the environment controller
		// does in Scenery.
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
		// Each count of variant clips (enemy hits, normal, fire, snow and electric casts, and orb
		// absorbs) is set to 3.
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
		// Only the field matching the element receives the effect. A MagicType.None shot ignores
		// the effect argument and leaves all three fields unset.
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
		// Heal amount, fly speed and check radius are the same for health and juice orbs; only
		// currentOrbType differs.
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
		// The explosion emitter is built inactive.
		Particles("OnExplodeEFX", go).gameObject.SetActive(false);
		return go;
	}

	static GameObject FireTrailPrefab(GameObject burn)
	{
		GameObject go = Prefab(Make("FireTrail"));
		// The trail is a 2 x 1 x 2 trigger. It has a lifeSpan of 3, deals 1 damage per second, and
		// gives a burn lasting 3 s.
		Box(go, V(2f, 1f, 2f), true);
		Particles("Flames", go);
		FireTrail trail = go.AddComponent<FireTrail>();
		trail.burnObjectPrefab = burn;
		trail.lifeSpan = 3f;
		trail.damagePerSecondFire = 1;
		trail.burnDuration = 3f;
		return go;
	}

	static void Spawner(EnemySpawner spawner, GameObject[] weapons)
	{
		// The spawner idles until the start cloud gives it its mode.
		spawner.curSpawnType = SpawnType.EnemyTypeSurvival;
		// curWave starts as an empty EnemyWave. Of the ten waves, three bring a boss: the fifth
		// brings the ice boss with one grunt, the eighth the lightning boss alone, and the tenth
		// the fire boss alone.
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
		// All four enemy kinds share one weapon set for their drops.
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
		// Enemies are tagged Enemy, with a mass of 10, ten times a hero's.
		GameObject go = Prefab(Make(name, "Enemy"));
		Body(go, 10f);
		Box(go, V(1f, 2f, 1f));
		Enemy enemy = go.AddComponent<Enemy>();
		enemy.currentEnemyType = type;

		GameObject model = Make("Model", "Untagged", go);
		enemy.thisModel = model;
		enemy.mesh = Look(model);
		// Each enemy kind names its base layer after itself, for example Base Layer Grunt, and its
		// flinch layer as, for example, Grunt Layer2.
		enemy.animator = Animations(model, "Base Layer " + name, "Idle", "Death", "Health");
		Flinching(enemy.animator, name + " Layer2");
		enemy.bloodParticle = Particles("Blood", go);
		enemy.bloodEmitAmount = 10;
		// The enemy's shot spot sits 0.5 up and 1 ahead of the enemy.
		enemy.shotSpotObject = Make("ShotSpot", "Untagged", go);
		enemy.shotSpotObject.transform.localPosition = V(0f, 0.5f, 1f);
		enemy.shotSpotObject.AddComponent<ShotSpot>();
		// The death effect is built disabled, with a DestroyParticle time of 2.
		GameObject death = Make("OnDeathEFX", "Untagged", go);
		death.AddComponent<ParticleSystem>();
		death.AddComponent<DestroyParticle>().destroyTime = 2f;
		death.SetActive(false);
		// The orb erupter is set for one health orb and two juice orbs, with a timeToErupt of 0.2.
		EruptOrbs orbs = Make("OrbErrupter", "Untagged", go).AddComponent<EruptOrbs>();
		orbs.numberOfHealthErupts = 1;
		orbs.numberOfJuiceErupts = 2;
		orbs.timeToErupt = 0.2f;
		orbs.maxForce = 200f;
		orbs.lifeSpan = 8f;
		// The detection sphere child sits on layer 8, the Detection Sphere layer registered in
		// Game, with a trigger radius of 1.5.
		GameObject sphere = Make("DetectionSphere", "Untagged", go);
		sphere.layer = 8;
		SphereCollider reach = sphere.AddComponent<SphereCollider>();
		reach.radius = 1.5f;
		reach.isTrigger = true;
		sphere.AddComponent<DetectionSphere>();

		// These are defaults. The melee grunt keeps all of them, since the switch has no case for
		// it, and each case below overrides only the fields it lists.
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
			// The grenadier keeps the default 10 health. Only the archer and the grenadier get an
			// evade distance.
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
		// There are four entries per kind in WeaponSet's order, so w[4 * k] is the plain weapon of
		// kind k, followed by its fire, ice and lightning versions. The kinds run axe, hammer,
		// sword, then magic weapons 1 to 3.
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
		// A boss has a mass of 50. Its radius-2 sphere is centred 2 up, so it spans y = 0 to 4
		// above the boss's origin.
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
		// Only the death emitter is kept as a GameObject, with a DestroyParticle time of 3.
		boss.deathParticle = Particles("Death", go).gameObject;
		boss.deathParticle.AddComponent<DestroyParticle>().destroyTime = 3f;

		// Every boss type gets the same values; only currentBossType tells the three prefabs
		// apart.
		boss.bossKillPoints = 1000;
		boss.maxTimeForBonus = 60f;
		boss.bossKillTimeBonus = 100;
		boss.walkSpeed = 3f;
		boss.healthPoints = boss.healthLimit = 60;
		boss.attackStrength = 10;
		boss.attackRange = 4f;
		boss.attackDelay = 2f;
		// Charge, stomp and teleport each get their own range, damage, knock-back and cooldown: 8
		// s for the charge, 6 s for the stomp and 12 s for the teleport.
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
		// The two ember emitters sit under one Embers object, which becomes the fire weather.
		Particles("Embers A", embers).emissionRate = 20f;
		Particles("Embers B", embers).emissionRate = 20f;
		environment.fireWeatherObject = embers;
		// There is one main lamp at intensity 1 and two secondary lamps at 0.5, each with three
		// colours to work from.
		environment.mainLight = Lamp("Main Light", 1f);
		environment.secondLightA = Lamp("Light A", 0.5f);
		environment.secondLightB = Lamp("Light B", 0.5f);
		environment.firstLightColor = new Color(0.8f, 0.9f, 1f);
		environment.secondLightColor = new Color(0.6f, 0.6f, 1f);
		environment.thirdLightColor = new Color(1f, 0.6f, 0.4f);

		GameObject area = Make("Graph", "Graph");
		area.layer = 9;
		// The graph area is a 40 x 40 trigger centred 0.5 up, so it spans y = 0 to 1. It shares
		// layer 9 with the ground.
		area.transform.position = V(0f, 0.5f, 0f);
		Box(area, V(40f, 1f, 40f), true);
		GameObject node = Prefab(Make("Node", "Node"));
		node.layer = 9;
		Look(node);
		node.AddComponent<Node>();
		area.AddComponent<Graph>().nodePrefab = node;

		GameObject killZone = Make("KillZone");
		// The kill zone is centred 10 below the ground with a height of 2, spanning y = -11 to -9.
		// It is 300 wide, three times the ground, so anything falling past the ground's edge
		// reaches it.
		killZone.transform.position = V(0f, -10f, 0f);
		Box(killZone, V(300f, 2f, 300f), true);
		killZone.AddComponent<KillScript>();

		GameObject wall = Wall("IceWall", V(0f, 1f, -8f), V(4f, 2f, 1f));
		// The ice wall is a solid 4 x 2 x 1 wall 8 units behind the origin, with a decay time of
		// 10.
		wall.AddComponent<IceWall>().decayTime = 10f;

		RocketPrefab = Prefab(Make("Rocket"));
		// The rocket's body has gravity off, and its box is a trigger.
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
		// Only the intensity is set on the Light.
		go.AddComponent<Light>().intensity = intensity;
		return go;
	}
}
