// The host's levels: it builds in code the objects, components, tags, prefabs and inspector values
// that the scripts of each level expect, as the engine would load them from the missing scenes.
// Art and sound are blank placeholders; the values are the plainest ones that let each job run.
using UnityEngine;

public static partial class Levels
{
	public static readonly string[] Names = { "main menu", "the game", "score screen", "high scores" };

	/// <summary>Builds a level's objects; false for a level that does not exist.</summary>
	public static bool Build(int level)
	{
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

	static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	static Texture2D Art(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
	}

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
		screen.gruntKillsPosition.y = screen.archerKillsPosition.y = screen.gruntKillsPointsPosition.y = screen.archerKillsPointsPosition.y = 40f;
		screen.playNameBoxPosition = new Rect(0f, 0f, 200f, 30f);
		screen.mainMenuButton = new Rect(0f, 0f, 150f, 40f);
	}

	static void HighScores()
	{
		HighScore board = Make("HighScore").AddComponent<HighScore>();
		board.mySkin = new GUISkin();
		board.firstNamePosition = new Rect(0f, 0f, 200f, 30f);
		board.firstScorePosition = new Rect(0f, 0f, 200f, 30f);
		board.mainMenuButton = new Rect(0f, 0f, 150f, 40f);
	}
}
