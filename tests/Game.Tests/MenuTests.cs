/*
 * Drives the three menu scenes through the host's commands: the main menu (level 0), the score
 * screen (level 2) and the high score board (level 3). Each check looks at the level loaded next,
 * the quit flag, the audio sources, the labels drawn in the last frame or the files in the Text
 * folder. Since Play gives every test a new working directory, a score test writes GameScore.txt
 * itself before it starts level 2. Names saved there go into HighScore.txt, and level 3 reads that
 * file back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : Play
{
	[Fact]
	public void ButtonsLoadTheirLevels()
	{
		Host.Start(0);
		Run("frames 1");
		// Play's constructor makes only the "run" folder, so the main menu's first frame is what
		// created the Text folder.
		Assert.True(Directory.Exists(TextFile("")));
		Run("click Start", "frames 1");
		Assert.Equal(1, Engine.LoadedLevel);

		// Starting level 0 again resets the menu inside the same test, so the second button is
		// checked from a fresh menu.
		Host.Start(0);
		Run("frames 1", "click High Score", "frames 1");
		Assert.Equal(3, Engine.LoadedLevel);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void QuitButtonAndHeldEscapeEndTheGame()
	{
		Host.Start(0);
		Run("frames 1", "click Quit", "frames 1");
		Assert.True(Engine.QuitRequested);

		Host.Start(0);
		// A held Escape with no click sets the same quit flag as the Quit button.
		Run("frames 1", "hold Escape", "frames 1");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void IntroPlaysOnceThenTheLoop()
	{
		Host.Start(0);
		Run("frames 1");
		// Index 0 is taken as the intro and index 1 as the loop, in the order the children are
		// returned.
		AudioSource[] sources = Engine.Find("Frontend").GetComponentsInChildren<AudioSource>();
		Assert.True(sources[0].isPlaying);
		Assert.False(sources[1].isPlaying);
		// The intro clip lasts 4 seconds.
		Run("frames 250");
		Assert.False(sources[0].isPlaying);
		Assert.True(sources[1].isPlaying);
	}
}

public class ScoreScreenTests : Play
{
	/// <summary>Writes Text/GameScore.txt as GameManager does at the end of a game.</summary>
	static void WriteGameScore(int bonus, int boss = 1000)
	{
		Directory.CreateDirectory(TextFile(""));
		// With the default boss points of 1000 and a bonus of 0, the total line reads 850 + 1000 +
		// 0 = 1850.
		File.WriteAllLines(TextFile("GameScore.txt"), new[]
		{
			"Grunt Kills: 3", "Archer Kills: 2", "Grenadier Kills: 1", "Tanky Kills: 0",
			"Gobble Ice Kills: 1", "Gobble Fire Kills: 0", "Gobble Lightning Kills: 0",
			"Enemy Kill Points: 850", "Boss Kill Points: " + boss, "End Bonus: " + bonus, "Total: " + (850 + boss + bonus)
		});
	}

	[Fact]
	public void ShowsTheScoresAndSavesTheNamedTotal()
	{
		WriteGameScore(0);
		Host.Start(2);
		Run("frames 1");
		string[] labels = Drawn("Label").ToArray();
		// The first 11 labels are skipped, and the next twelve are the seven counts prefixed with
		// "x", then the enemy points, boss points, bonus, total and the loss banner, which shows
		// because the bonus is 0.
		Assert.Equal(new[] { "x3", "x2", "x1", "x0", "x1", "x0", "x0", "850", "1000", "0", "1850", "YOU LOST!" }, labels.Skip(11));

		// The name field must be clicked before typing reaches it.
		ClickOn("TextArea");
		Run("frames 1", "type Ann\\n", "frames 1", "click Main Menu", "frames 1");
		Assert.Equal(0, Engine.LoadedLevel);
		// The board file keeps each entry as a score line followed by a name line.
		Assert.Equal(new[] { "1850", "Ann" }, File.ReadAllLines(TextFile("HighScore.txt")));
		Assert.Empty(Engine.Errors);

		// The boss penalty can leave the boss points and the total below 0, on the board too.
		WriteGameScore(0, -1500);
		Host.Start(2);
		Run("frames 1");
		// Labels 19 to 21 are boss points, bonus and total: 850 - 1500 + 0 = -650.
		Assert.Equal(new[] { "-1500", "0", "-650" }, Drawn("Label").Skip(19).Take(3));
		ClickOn("TextArea");
		Run("frames 1", "type Bo", "frames 1", "click Main Menu", "frames 1");
		Host.Start(3);
		Run("frames 1");
		// The board draws each name before its score, with the higher total first, so Ann's 1850
		// comes before Bo's -650.
		Assert.Equal(new[] { "Ann", "1850", "Bo", "-650" }, Drawn("Label"));
	}

	[Fact]
	public void MissingFilesEmptyNameAndExistingBoard()
	{
		// With no Text folder, and at 100 with a folder but no GameScore.txt, the score screen
		// goes straight back to the main menu.
		Host.Start(2);
		Run("frames 1");
		Assert.Equal(0, Engine.LoadedLevel);

		Directory.CreateDirectory(TextFile(""));
		Host.Start(2);
		Run("frames 1");
		Assert.Equal(0, Engine.LoadedLevel);

		// A bonus above 0 is no loss, and an empty name writes no board.
		WriteGameScore(5000);
		// A bonus of 5000 makes the total 850 + 1000 + 5000 = 6850, the score that Cy saves at
		// 118.
		Host.Start(2);
		Run("frames 1");
		Assert.DoesNotContain("YOU LOST!", Drawn());
		// Leaving without typing a name must not create HighScore.txt.
		Run("click Main Menu", "frames 1");
		Assert.False(File.Exists(TextFile("HighScore.txt")));

		// A name is added after the entries already on the board.
		File.WriteAllLines(TextFile("HighScore.txt"), new[] { "900", "Bob" });
		Host.Start(2);
		Run("frames 1");
		ClickOn("TextArea");
		Run("frames 1", "type Cy", "frames 1", "click Main Menu", "frames 1");
		Assert.Equal(new[] { "900", "Bob", "6850", "Cy" }, File.ReadAllLines(TextFile("HighScore.txt")));
		Assert.Empty(Engine.Errors);
	}
}

public class HighScoreTests : Play
{
	[Fact]
	public void ShowsTheTopTenHighestFirst()
	{
		Directory.CreateDirectory(TextFile(""));
		// Twelve scores are written, so 200 and 100 fall outside the ten that are drawn.
		int[] scores = { 500, 1200, 100, 900, 300, 1100, 700, 200, 1000, 400, 800, 600 };
		File.WriteAllLines(TextFile("HighScore.txt"), scores.SelectMany(s => new[] { s.ToString(), "P" + s }));
		Host.Start(3);
		Run("frames 1");
		Assert.Equal(new[] { "P1200", "1200", "P1100", "1100", "P1000", "1000", "P900", "900", "P800", "800",
			"P700", "700", "P600", "600", "P500", "500", "P400", "400", "P300", "300" }, Drawn("Label"));
		Run("click Main Menu", "frames 1");
		Assert.Equal(0, Engine.LoadedLevel);
	}

	[Fact]
	public void FewerThanTenOrNoFile()
	{
		Directory.CreateDirectory(TextFile(""));
		File.WriteAllLines(TextFile("HighScore.txt"), new[] { "20", "Ann", "300", "Bob" });
		Host.Start(3);
		Run("frames 1");
		Assert.Equal(new[] { "Bob", "300", "Ann", "20" }, Drawn("Label"));

		// A score line with no name line after it is left out.
		File.WriteAllLines(TextFile("HighScore.txt"), new[] { "20", "Ann", "300" });
		Host.Start(3);
		Run("frames 1");
		Assert.Equal(new[] { "Ann", "20" }, Drawn("Label"));
		Assert.Empty(Engine.Errors);
		// A single score line with no name gives no entries, so only the Main Menu button is
		// drawn.
		File.WriteAllLines(TextFile("HighScore.txt"), new[] { "900" });
		Host.Start(3);
		Run("frames 1");
		Assert.Equal(new[] { "Main Menu" }, Drawn());
		Assert.Empty(Engine.Errors);

		File.Delete(TextFile("HighScore.txt"));
		Host.Start(3);
		Run("frames 1");
		Assert.Equal(new[] { "Main Menu" }, Drawn());
	}
}
