using UnityEngine;

/// <summary>Level 1 with the tips turned off in the pause menu, as a player does to skip the
/// tutorial's pauses.</summary>
public abstract class Arena : Play
{
	protected GameManager gm;
	protected Character melee;
	protected Character range;

	protected void Begin(bool tips = false)
	{
		Host.Start(1);
		Run("frames 2");
		if (!tips)
			Run("press P", "frames 1", "click Tips and instructions", "frames 1", "click Esc", "frames 2");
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
}
