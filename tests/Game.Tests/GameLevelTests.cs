/*
 * Checks the level flow and input: the menu's Start button, movement and facing, weapon pickup and
 * drop, switching heroes, the HUD, starting the waves, pause and the tutorial hints. Most tests go
 * through Begin with the tips off; the first starts from scene 0 and clicks Start itself. Results
 * are read from GameManager fields, Time, and the labels, boxes, toggles and textures that Drawn
 * reports.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameLevelTests : Arena
{
	[Fact]
	public void StartLeadsToPlayWithTheCameraOnTheHeroAndTheWheelZooms()
	{
		Host.Start(0);
		Run("frames 1", "click Start", "frames 3");
		gm = Find<GameManager>("GameManager");
		Assert.Equal(GameManager.InGameStates.Play, gm.currentState);
		Assert.Same(gm.meleeCharacterObject, gm.currentPlayerObject);
		Assert.Same(gm.rangeCharacterObject, gm.currentAIObject);
		Assert.All(gm.fireBalls2, shot => Assert.False(shot.activeSelf));
		// The camera must sit exactly 5 up and 5 back from the controlled hero.
		Vector3 offset = gm.mainCameraObject.transform.position - gm.currentPlayerObject.transform.position;
		Assert.Equal(new Vector3(0f, 5f, -5f), offset);

		// Scrolling -1 for three frames widens the displacement to 15; scrolling +1 brings it back
		// to 5.
		Run("axis Mouse ScrollWheel -1", "frames 3", "axis Mouse ScrollWheel 0", "frames 10");
		Assert.Equal(15f, gm.mainCameraScript.displacement);
		Run("axis Mouse ScrollWheel 1", "frames 3", "axis Mouse ScrollWheel 0", "frames 10");
		Assert.Equal(5f, gm.mainCameraScript.displacement);
		// A notch lasts one frame, and one frame in six runs no physics step.
		for (int i = 0; i < 6; i++)
		{
			// Each step of 0.1 goes away from the end at 5, so all six must change the value; six
			// rounds cover every phase of the cycle.
			float before = gm.mainCameraScript.displacement;
			Run("axis Mouse ScrollWheel " + (before == 5f ? "-0.1" : "0.1"), "frames 1", "axis Mouse ScrollWheel 0", "frames 4");
			Assert.NotEqual(before, gm.mainCameraScript.displacement);
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AxesMoveTheHeroWhichFacesTheMouseOnTheGround()
	{
		Begin();
		Vector3 start = melee.transform.position;
		Run("mouse 900 384", "axis Vertical 1", "frames 30");
		// Facing right of the screen, it walks to its left.
		Assert.True(melee.animator.GetBool("StrafeLeft"));
		Run("axis Vertical 0", "frames 2");
		Assert.True(melee.transform.position.z > start.z + 3f);
		Assert.True(melee.transform.forward.x > 0.8f);
	}

	[Fact]
	public void EPicksUpTheNearWeaponAndTheNextOneDropsIt()
	{
		Begin();
		Assert.Contains("Press E to pick up : \nSword", Drawn("Box"));
		// Out of reach (3), the prompt goes.
		melee.transform.position = new Vector3(-2f, 1f, -1.5f);
		// At z -1.5 the box is gone; back at 0, E picks the sword up, takes it off the ground and
		// names it on the HUD.
		Run("frames 2");
		Assert.DoesNotContain("Press E to pick up : \nSword", Drawn("Box"));
		melee.transform.position = new Vector3(-2f, 1f, 0f);
		Run("frames 2", "press E", "frames 2");
		Item sword = Find<Item>("Sword");
		Assert.Same(sword.gameObject, melee.currentWeapon);
		Assert.False(sword.isOnGround);
		Assert.Contains("Sword", Drawn("Label"));

		// A weapon without a rigidbody is equipped all the same.
		Object.Destroy(Find<Item>("Fire Hammer").rigidbody);
		// The hammer has no rigidbody yet is equipped, and the sword it replaces lands back on the
		// ground with no parent.
		PickUp(melee, "Fire Hammer");
		Assert.Equal("Fire Hammer", melee.currentWeapon.name);
		Assert.Contains("Hammer", Drawn("Label"));
		Assert.True(sword.isOnGround);
		Assert.Null(sword.transform.parent);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SpaceSwitchesControlCameraAndTheHpLabels()
	{
		Begin();
		melee.TakeDamage(40);
		Run("press Space", "frames 30");
		Assert.Same(range.gameObject, gm.currentPlayerObject);
		Assert.Equal(PlayerOrAI.AI, melee.togglePlayerAI);
		Assert.True(Mathf.Abs(range.transform.position.x - gm.mainCameraObject.transform.position.x) < 0.1f);
		Assert.Contains("HP: 100/100", Drawn("Label"));
		Assert.Contains("Ai HP: 60/100", Drawn("Label"));
	}

	[Fact]
	public void WithBothHeroesArmedReturnStartsTheWaves()
	{
		Begin();
		// Arming only the melee hero shows no start prompt; it appears once the ranged hero holds
		// a weapon too.
		Run("press E", "frames 2");
		Assert.DoesNotContain("Press Enter to Start Game", Drawn("Box"));
		Run("press Space", "frames 2", "press E", "frames 2");
		Assert.Contains("Press Enter to Start Game", Drawn("Box"));
		Run("press Return", "frames 2");
		// Return sets TimedWaves, removes StartCloud's collider and makes Barrier North solid; 900
		// frames later the cloud object is gone.
		Assert.Equal(SpawnType.TimedWaves, gm.enemySpawnerScript.curSpawnType);
		Assert.Null(Engine.Find("StartCloud").collider);
		Assert.False(Engine.Find("Barrier North").collider.isTrigger);
		Run("frames 900");
		Assert.Null(Engine.Find("StartCloud"));
	}

	[Fact]
	public void HudShowsWeaponElementAndTheWaveBox()
	{
		Begin();
		// A plain weapon and no weapon have no juice to fill the bar.
		PickUp(melee, "Sword");
		// The JuiceBar is drawn with a height of 0 for the sword.
		Assert.Equal(0f, GUI.Drawn.First(d => d.text == "JuiceBar").rect.height);
		PickUp(melee, "Fire Hammer");
		Assert.Contains("ElementFire", Drawn("DrawTexture"));
		PickUp(melee, "Ice Axe");
		Assert.Contains("Axe", Drawn("Label"));
		Assert.Contains("ElementIce", Drawn("DrawTexture"));
		Run("press Space", "frames 2");
		// With no weapon held, the panel has no juice bar.
		Assert.Contains("RangePanel", Drawn("DrawTexture"));
		Assert.Equal(0f, GUI.Drawn.First(d => d.text == "JuiceBar").rect.height);
		PickUp(range, "Lightning Ranged Rod");
		Assert.Contains("Ranged Rod", Drawn("Label"));
		Assert.Contains("ElementLightning", Drawn("DrawTexture"));
		// Return starts wave 1 of 10 and a timer label.
		Run("press Return", "frames 2");
		Assert.Contains("Wave : 1/10", Drawn("Label"));
		Assert.Contains(Drawn("Label"), text => text.StartsWith("Time : "));
	}

	[Fact]
	public void PauseStopsTimeUntilEscAndQuitGameQuits()
	{
		Begin();
		Run("press P", "frames 1");
		// Pause sets timeScale to 0, and Time.time stays fixed over ten frames; Esc restores 1,
		// and after Escape, Quit Game sets QuitRequested.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("Pause", Drawn("Box"));
		Assert.Contains("Tips and instructions [ ]", Drawn("Toggle"));
		float time = Time.time;
		Run("frames 10");
		Assert.Equal(time, Time.time);
		Run("click Esc", "frames 2");
		Assert.Equal(1f, Time.timeScale);
		Run("press Escape", "frames 1", "click Quit Game", "frames 1");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ATutorialHintPausesTheGameOnceAtItsStep()
	{
		Begin(tips: true);
		// With the tips on, there is no pause through 290 frames but there is one by 310, showing
		// Move Around; after Esc, 120 frames pass with no second pause.
		Run("frames 290");
		Assert.Equal(1f, Time.timeScale);
		Run("frames 20");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains(Drawn("Box"), text => text.StartsWith("Move Around"));
		Run("click Esc", "frames 2", "frames 120");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheJuiceHintsAreChosenOnceSoThePauseMenuComesBack()
	{
		Begin();
		PickUp(melee, "Fire Hammer");
		Run("frames 5", "press P", "frames 2");
		Assert.Contains("Pause", Drawn("Box"));

		// Past the hints' schedule, the juice-ready hint is chosen when the full weapon is activated.
		Run("click Esc", "press Space", "frames 2", "press E", "frames 2", "press Space", "hold mouse 0", "frames 10", "release mouse 0", "frames 1800");
		// Control went to the ranged hero for its pickup and back, an attack was made and 1800
		// frames passed; after the activation, P must still open the pause menu.
		Item hammer = melee.currentWeapon.GetComponent<Item>();
		hammer.currentJuice = hammer.juiceToActivate;
		Run("frames 2");
		Assert.True(PressUntil("press Q", () => hammer.isActivate));
		Run("frames 5", "press P", "frames 2");
		Assert.Contains("Pause", Drawn("Box"));
	}
}
