using UnityEngine;

/// <summary>Level 1 with the tips turned off in the pause menu, as a player does to skip the
/// tutorial's pauses.</summary>
public abstract class Arena : Play
{
	protected GameManager gm;
	protected Character melee;
	protected Character range;

	protected void Begin(bool tips = false, System.Action arrange = null)
	{
		Host.Start(1);
		gm = Engine.Find("GameManager").GetComponent<GameManager>();
		if (arrange != null)
			arrange();
		Run("frames 2");
		if (!tips)
			Run("press P", "frames 1", "click Tips and instructions", "frames 1", "click Esc", "frames 2");
		// The heroes aim at the mouse: straight ahead of them.
		Run("mouse 512 200");
		gm = Engine.Find("GameManager").GetComponent<GameManager>();
		melee = gm.meleeCharacterScript;
		range = gm.rangeCharacterScript;
	}

	/// <summary>Each hero picks up the weapon lying next to it; the melee hero is controlled again
	/// after.</summary>
	protected void Arm()
	{
		Run("press E", "frames 2", "press Space", "frames 2", "press E", "frames 2", "press Space", "frames 2");
	}

	/// <summary>Puts a hero far off in a corner, beyond the ally's detection of what comes near
	/// the other hero.</summary>
	protected static void SendAway(Character hero)
	{
		hero.transform.position = new Vector3(30f, 1f, -30f);
	}

	/// <summary>Places a hero next to a weapon lying in the level, and picks it up.</summary>
	protected void PickUp(Character hero, string weapon)
	{
		Vector3 at = Engine.Find(weapon).transform.position;
		hero.transform.position = new Vector3(at.x, 1f, at.z - 1f);
		Run("frames 2", "press E", "frames 2");
	}

	protected static T Find<T>(string name) where T : Component
	{
		return Engine.Find(name).GetComponent<T>();
	}

	/// <summary>Sets the spawner mode the start cloud gives, arms both heroes and starts the
	/// game.</summary>
	protected EnemySpawner StartWaves(SpawnType mode)
	{
		Find<StartCloudDelete>("StartCloud").spawnType = mode;
		Arm();
		Run("press Return", "frames 3");
		return gm.enemySpawnerScript;
	}

	/// <summary>The level's spawner, before the first frame too.</summary>
	protected static EnemyWave[] Waves()
	{
		return Find<EnemySpawner>("EnemySpawner").Waves;
	}

	protected static GameObject[] Enemies()
	{
		return GameObject.FindGameObjectsWithTag("Enemy");
	}

	/// <summary>A boss of the spawner's prefab at a point, as the spawner places one.</summary>
	protected Boss SpawnBoss(Boss.BossType type, Vector3 at)
	{
		EnemySpawner spawner = gm.enemySpawnerScript;
		GameObject[] prefabs = { spawner.IceBoss, spawner.FireBoss, spawner.LightningBoss };
		return ((GameObject)Object.Instantiate(prefabs[(int)type], at, Quaternion.identity)).GetComponent<Boss>();
	}

	/// <summary>An enemy of the spawner's prefab at a point, as the spawner places one.</summary>
	protected Enemy Spawn(Enemy.EnemyType type, Vector3 at)
	{
		EnemySpawner spawner = gm.enemySpawnerScript;
		GameObject[] prefabs = { spawner.MeleeGrunt, spawner.Archer, spawner.Tanky, spawner.Grenadier };
		Enemy enemy = ((GameObject)Object.Instantiate(prefabs[(int)type], at, Quaternion.identity)).GetComponent<Enemy>();
		enemy.currentEnemyType = type;
		return enemy;
	}

	/// <summary>Runs frames until the condition holds; false if it does not within the limit.</summary>
	protected static bool Until(System.Func<bool> condition, int maxFrames)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (condition())
				return true;
			Host.Frames(1);
		}
		return condition();
	}

	/// <summary>Characters read keys and buttons in FixedUpdate, which a frame may not have, so a
	/// press is given again until it takes, as a player presses again.</summary>
	protected static bool PressUntil(string press, System.Func<bool> taken)
	{
		for (int i = 0; i < 3 && !taken(); i++)
			Run(press, "frames 1");
		return taken();
	}

	/// <summary>The GUI point (from the top-left) over a world point.</summary>
	protected string ScreenPoint(Vector3 world)
	{
		Vector3 p = gm.mainCameraObject.camera.WorldToScreenPoint(world);
		return p.x + " " + (Screen.height - p.y);
	}
}
