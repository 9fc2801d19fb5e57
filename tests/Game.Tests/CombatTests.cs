/*
 * Drives level 1 through the Arena helpers with scripted key, mouse and frame commands, then
 * checks combat by reading the game objects' public fields: the melee combo and its hits, pooled
 * ranged shots, weapon juice powers, the AI ally, and hero damage and death. Every test starts
 * with Begin, so the tips are off and the heroes aim straight ahead. A test that calls Begin a
 * second time runs its later part on a newly started level. Enemies come from the spawner's own
 * prefabs, placed at fixed offsets from a hero, not from waves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : Arena
{
	[Fact]
	public void MeleeStepsTheComboAndAHitHurtsFlinchesAndChains()
	{
		Begin();
		// With the tips off, E picks up the sword lying beside the melee hero at the start, so the
		// held button then swings it.
		Run("press E", "frames 2");
		// Records a state only when it differs from the last one recorded, so a state held over
		// many frames appears once.
		List<string> states = new List<string>();
		Run("hold mouse 0");
		// Forty held frames cover the whole chain; only the first four recorded states are
		// compared, so whatever comes after the return to Nothing does not matter.
		for (int i = 0; i < 40; i++)
		{
			Host.Frames(1);
			string state = melee.animator.CurrentState(1);
			if (states.Count == 0 || states[states.Count - 1] != state)
				states.Add(state);
		}
		Assert.Equal(new[] { "Sword0", "Sword1", "Sword2", "Nothing" }, states.Take(4));

		// The ally starts far off, so the grunt comes for the controlled hero.
		SendAway(range);
		// The grunt is five units ahead on z, where the hero aims and swings, so it walks into the
		// held attack.
		Enemy grunt = Spawn(Enemy.EnemyType.MeleeGrunt, melee.transform.position + new Vector3(0f, 0f, 5f));
		Assert.True(Until(() => grunt.healthPoints < 10, 300));
		// A grunt starts at 10, so one sword hit costs 3 (10 - 3 = 7), and the HUD pool must hold
		// an active damage text showing 3.
		Assert.Equal(7, grunt.healthPoints);
		HudGUI hud = gm.HudGUIScript;
		Assert.Contains(hud.dTxtPool, text => text.isActive && text.type == HudGUI.dTType.dmg && text.display == 3);
		// Knockback is measured on z, away from the hero, from where the grunt stood when the hit
		// landed.
		float hitAt = grunt.transform.position.z;
		Run("frames 6");
		Assert.Equal("Flinch", grunt.animator.CurrentState(1));
		Assert.True(grunt.transform.position.z > hitAt + 0.5f);
		ComboSystem combo = melee.GetComboSystem();
		// The chain counts at least the hit that landed; after the release it must fall back to 0
		// within 400 frames.
		Assert.True(combo.numberOfChain >= 1);
		Run("release mouse 0");
		Assert.True(Until(() => combo.numberOfChain == 0, 400));
		Assert.Empty(Engine.Errors);
	}
}

public class RangedTests : Arena
{
	[Fact]
	public void AShotFromThePoolHitsTheFirstEnemyAndTheStaffsPassesThrough()
	{
		// Space hands control to the ranged hero, E picks up the rod beside it, and forty frames
		// pass before its range of 15 is read.
		Begin();
		Run("press Space", "frames 2", "press E", "frames 40");
		Assert.Equal(15f, range.currentRangeRange);
		SendAway(melee);
		// Two grunts in a line at 6 and 9 ahead; a shot that stops at the first leaves the second
		// at its full 10.
		Enemy first = Spawn(Enemy.EnemyType.MeleeGrunt, range.transform.position + new Vector3(0f, 0f, 6f));
		Enemy second = Spawn(Enemy.EnemyType.MeleeGrunt, range.transform.position + new Vector3(0f, 0f, 9f));
		Run("hold mouse 0", "frames 2", "release mouse 0");
		Assert.True(Until(() => first.healthPoints < 10, 60));
		// The rod's shot costs 2 (10 - 2 = 8), and twenty frames later no shot of the magicBalls1
		// pool is still active.
		Assert.Equal(8, first.healthPoints);
		Run("frames 20");
		Assert.Equal(10, second.healthPoints);
		Assert.All(gm.magicBalls1, shot => Assert.False(shot.activeSelf));

		// The staff fires preset C, whose shots pass through the first enemy.
		Object.Destroy(first.gameObject);
		Object.Destroy(second.gameObject);
		// With both grunts destroyed, the staff's shots meet only the new targets; sixty frames
		// pass before its range of 25 and its fire type are read.
		PickUp(range, "Fire Long Staff");
		Run("frames 60");
		Assert.Equal(25f, range.currentRangeRange);
		Assert.Equal(MagicType.Fire, range.currentMagicType);
		// Tankies start at 30; both end at 26, a loss of 4 each, so the shots went on past the
		// nearer one to the farther.
		first = Spawn(Enemy.EnemyType.Tanky, range.transform.position + new Vector3(0f, 0f, 6f));
		second = Spawn(Enemy.EnemyType.Tanky, range.transform.position + new Vector3(0f, 0f, 9f));
		Run("hold mouse 0", "frames 2", "release mouse 0");
		Assert.True(Until(() => second.healthPoints < 30, 60));
		Assert.Equal(26, first.healthPoints);
		Assert.Equal(26, second.healthPoints);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AShotThatMeetsNothingReturnsToThePoolAfterItsRange()
	{
		Begin();
		Run("press Space", "frames 2", "press E", "frames 40");
		Run("hold mouse 0", "frames 2", "release mouse 0");
		// With nothing ahead, the shot is the first active object in the pool; once inactive it
		// must lie within 0.01 of the GameManager's position.
		GameObject shot = gm.magicBalls1.First(s => s.activeSelf);
		Assert.True(Until(() => !shot.activeSelf, 90));
		Assert.True(Vector3.Distance(shot.transform.position, gm.transform.position) < 0.01f);
	}

	[Fact]
	public void OverheatAddsThePenaltyToTheCooldown()
	{
		Begin();
		Run("press Space", "frames 2");
		// The overheat limit is lowered to 3 before E picks up the rod, so holding the button
		// overheats well within 300 frames.
		range.rangeAttackOverHeatLimitA = 3f;
		Run("press E", "frames 40");
		Assert.False(range.isOverheat);
		Run("hold mouse 0");
		Assert.True(Until(() => range.isOverheat, 300));
		// At overheat the heat is cleared to 0, and the remaining cooldown must exceed the penalty
		// alone, so the penalty was added on top of the cooldown.
		Assert.True(range.currentRangeAttackBuffer > range.rangeOverHeatPenaltyA);
		Assert.Equal(0f, range.rangeAttackHeat);
		// The button is still held: for 120 frames no shot may fly, then the overheat must end
		// within 300 more.
		Run("frames 120");
		Assert.All(gm.magicBalls1, shot => Assert.False(shot.activeSelf));
		Assert.True(Until(() => !range.isOverheat, 300));
	}

	[Fact]
	public void NoWeaponNoAttack()
	{
		Begin();
		// Without E no weapon is held, so thirty held frames leave layer 1 in Nothing; the same
		// holds for the ranged hero after Space, and no pooled shot becomes active.
		Run("hold mouse 0", "frames 30");
		Assert.Equal("Nothing", melee.animator.CurrentState(1));
		Run("release mouse 0", "press Space", "frames 2", "hold mouse 0", "frames 30");
		Assert.Equal("Nothing", range.animator.CurrentState(1));
		Assert.All(gm.magicBalls1, shot => Assert.False(shot.activeSelf));
	}
}

public class PowerTests : Arena
{
	/// <summary>Fills the held weapon's juice, as juice orbs do, and activates it with Q.</summary>
	Item JuiceUp(Character hero)
	{
		// Two frames after the juice is filled canActivate must hold; Q is then pressed up to
		// three times, until isActivate turns true.
		Item weapon = hero.currentWeapon.GetComponent<Item>();
		weapon.currentJuice = weapon.juiceToActivate;
		Run("frames 2");
		Assert.True(weapon.canActivate);
		Assert.True(PressUntil("press Q", () => weapon.isActivate));
		return weapon;
	}

	[Fact]
	public void QActivatesAFullWeaponWhoseHitsBurnUntilItIsDrained()
	{
		Begin();
		SendAway(range);
		PickUp(melee, "Fire Hammer");
		Item hammer = JuiceUp(melee);
		Run("frames 1");
		// The label is read on the frame after activation.
		Assert.Contains("Juiced Up!", Drawn("Label"));
		Enemy grunt = Spawn(Enemy.EnemyType.MeleeGrunt, melee.transform.position + new Vector3(0f, 0f, 5f));
		Run("hold mouse 0");
		// GetIsFired turns true once a juiced hit lands, and a Burn then sits under the grunt.
		Assert.True(Until(() => grunt.GetIsFired(), 300));
		Run("release mouse 0");
		Assert.NotNull(grunt.GetComponentInChildren<Burn>());
		// The burn keeps hurting after the attack stops: seventy frames later health is below the
		// value read at the release.
		int hit = grunt.healthPoints;
		Run("frames 70");
		Assert.True(grunt.healthPoints < hit);

		// Juice drains a point a second; at none the weapon is spent.
		Assert.True(hammer.currentJuice < hammer.juiceToActivate);
		// Once isDepleted is set, isActivate must be false, and a frame later the HUD's juiceScale
		// reads 0.
		Assert.True(Until(() => hammer.isDepleted, 400));
		Assert.False(hammer.isActivate);
		Run("frames 1");
		Assert.Equal(0f, gm.HudGUIScript.juiceScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void IceChillsAndLightningStuns()
	{
		Begin();
		SendAway(range);
		PickUp(melee, "Ice Axe");
		JuiceUp(melee);
		Enemy grunt = Spawn(Enemy.EnemyType.MeleeGrunt, melee.transform.position + new Vector3(0f, 0f, 5f));
		Run("hold mouse 0");
		Assert.True(Until(() => grunt.GetIsIced(), 300));
		Run("release mouse 0");
		// A chilled grunt walks at 0.4, compared to three decimals, and its damage modifier reads
		// 1.5.
		Assert.Equal(0.4f, grunt.walkSpeed, 3);
		Assert.Equal(1.5f, grunt.GetDamageModifier());

		// The lightning rod's shots stun: the enemy stops.
		Run("press Space", "frames 2");
		// Control is on the ranged hero, the melee hero is sent away, and sixty frames pass after
		// the pickup before the rod is juiced.
		SendAway(melee);
		PickUp(range, "Lightning Ranged Rod");
		Run("frames 60");
		JuiceUp(range);
		Enemy tanky = Spawn(Enemy.EnemyType.Tanky, range.transform.position + new Vector3(0f, 0f, 8f));
		Run("hold mouse 0");
		Assert.True(Until(() => tanky.GetIsLightninged(), 120));
		// A stunned tanky has walkSpeed 0, and one frame later the Lightning child's particle
		// system is playing.
		Assert.Equal(0f, tanky.walkSpeed);
		Run("frames 1");
		Assert.True(tanky.GetComponentInChildren<Lightning>().particleSystem.isPlaying);

		// Shots that flew while the unarmed hero, who has no juice, was controlled stun again.
		Begin();
		// After a fresh Begin, the rod fires for four frames, Space gives control to the melee
		// hero for four frames while the shots fly, then Space gives it back; ninety frames later
		// a new tanky must still be stunned.
		Run("press Space", "frames 2");
		PickUp(range, "Lightning Ranged Rod");
		Run("frames 60");
		JuiceUp(range);
		Run("hold mouse 0", "frames 4", "press Space", "frames 4", "release mouse 0", "press Space", "frames 90");
		tanky = Spawn(Enemy.EnemyType.Tanky, range.transform.position + new Vector3(0f, 0f, 8f));
		Run("hold mouse 0");
		Assert.True(Until(() => tanky.GetIsLightninged(), 120));
		Assert.Empty(Engine.Errors);
	}
}

public class AllyTests : Arena
{
	[Fact]
	public void TheAllyFollowsFightsTakesTheRightClickTargetAndFlees()
	{
		Begin();
		Arm();
		// The hero is moved 12 ahead; after 180 frames the ally must be in FollowPlayer and within
		// 4 of it.
		melee.transform.position = new Vector3(-2f, 1f, 12f);
		Run("frames 180");
		Assert.Equal(AIStates.FollowPlayer, range.currentStateAI);
		Assert.True(Vector3.Distance(range.transform.position, melee.transform.position) < 4f);

		// The grunt is 8 to the right and 10 ahead of the hero; the ally must turn to InCombat
		// within 30 frames and damage it within 300.
		Enemy grunt = Spawn(Enemy.EnemyType.MeleeGrunt, melee.transform.position + new Vector3(8f, 0f, 10f));
		Assert.True(Until(() => range.currentStateAI == AIStates.InCombat, 30));
		Assert.True(Until(() => grunt.healthPoints < 10, 300));

		Enemy tanky = Spawn(Enemy.EnemyType.Tanky, melee.transform.position + new Vector3(-6f, 0f, 8f));
		Run("frames 2");
		// A destroyed enemy ahead of a live one in the detected list does not hide it.
		EnemyDetection detection = range.GetComponent<EnemyDetection>();
		// The grunt heads enemiesInRange, so once it is destroyed the list holds a dead entry
		// ahead of the tanky, which GetClosestEnemy must still return.
		Assert.Same(grunt.gameObject, detection.enemiesInRange[0]);
		Object.Destroy(grunt.gameObject);
		Run("frames 1");
		Assert.Same(tanky.gameObject, detection.GetClosestEnemy());
		// A right click (button 1) at the tanky's screen point, pressed up to three times, must
		// make it the ally's target; a frame later the selection pyramid sits 3 above it, within
		// 0.5.
		Assert.True(PressUntil("click " + ScreenPoint(tanky.transform.position) + " 1", () => range.currentPlayerTarget == tanky.gameObject));
		Run("frames 1");
		Transform pyramid = Engine.Find("SelectionPyramid(Clone)").transform;
		Assert.True(Vector3.Distance(tanky.transform.position + new Vector3(0f, 3f, 0f), pyramid.position) < 0.5f);

		// 80 damage puts the ally straight into Flee with its target cleared; it must leave Flee
		// within 400 frames.
		range.TakeDamage(80);
		Assert.Equal(AIStates.Flee, range.currentStateAI);
		Assert.Null(range.currentPlayerTarget);
		Assert.True(Until(() => range.currentStateAI != AIStates.Flee, 400));
		// With no enemy left in its radius, the ally follows the hero again.
		SendAway(range);
		// Two frames after SendAway, no enemy is in the ally's radius.
		Run("frames 2");
		Assert.Equal(AIStates.FollowPlayer, range.currentStateAI);
		Assert.Null(detection.GetClosestEnemy());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheAllysHitsDealHalfTheWeaponsDamage()
	{
		Begin();
		Arm();
		// Space leaves the melee hero to the AI, which goes for the tanky 6 ahead; 30 down to 29
		// is a hit of 1.
		Run("press Space", "frames 2");
		Enemy tanky = Spawn(Enemy.EnemyType.Tanky, melee.transform.position + new Vector3(0f, 0f, 6f));
		Assert.True(Until(() => tanky.healthPoints < 30, 600));
		Assert.Equal(29, tanky.healthPoints);
	}
}

public class HeroDamageTests : Arena
{
	[Fact]
	public void HeroesTakeDamageAndDieAndControlPassesToTheLivingAlly()
	{
		Begin();
		SendAway(range);
		// A grunt 3 ahead hits the controlled hero for 5 (100 - 95), shown as a player-damage text
		// of 5, and the next frame layer 2 is in Flinch.
		Enemy grunt = Spawn(Enemy.EnemyType.MeleeGrunt, melee.transform.position + new Vector3(0f, 0f, 3f));
		Assert.True(Until(() => melee.healthPoints < 100, 300));
		Assert.Equal(95, melee.healthPoints);
		Assert.Contains(gm.HudGUIScript.dTxtPool, text => text.isActive && text.type == HudGUI.dTType.plyDmg && text.display == 5);
		Run("frames 1");
		Assert.Equal("Flinch", melee.animator.CurrentState(2));

		// The grunt is removed first, so the only damage is the 100 that kills the hero; control
		// then passes to the ally, and Space cannot take it back.
		Object.Destroy(grunt.gameObject);
		melee.TakeDamage(100);
		Run("frames 2");
		Assert.True(melee.isDead);
		Assert.Equal("Dead", melee.animator.CurrentState(0));
		Assert.Contains("You Died!", Drawn("Label"));
		Assert.Same(range.gameObject, gm.currentPlayerObject);
		Run("press Space", "frames 2");
		Assert.Same(range.gameObject, gm.currentPlayerObject);

		// An ally that dies leaves the controlled hero in place.
		Begin();
		// Killing the ally instead: the Space pressed after its death leaves control with the
		// melee hero.
		range.TakeDamage(100);
		Run("frames 2", "press Space", "frames 2");
		Assert.True(range.isDead);
		Assert.Contains("Ally Died", Drawn("Label"));
		Assert.Same(melee.gameObject, gm.currentPlayerObject);
		Assert.Empty(Engine.Errors);
	}
}
