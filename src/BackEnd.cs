using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class BackEnd : MonoBehaviour {
	// These paramters have to do with scores that are pulled from the text file.
	List<string> scoreFileText;
	string directory = System.IO.Directory.GetCurrentDirectory();
	/// <summary>
	/// The path uses backslash separators and is joined to the process's working directory.
	/// </summary>
	string textFilePath = "\\Text\\";
	public GUISkin customSkin;
	int gruntKills, archerKills, grenadierKills, tankyKills;
	int gobbleIceKill, gobbleFireKill, gobbleLightningKill;
	int enemyKillPoints, bossKillPoints, characterBonus, totalPoints;
	
	// This parameter holds the player's name and the high score board.
	string playerName = string.Empty;
	List<string> highScoreText;
	
	// Everything below has to do with creating and placing the GUI for the back end screen.
	public Rect playNameBoxPosition;
	public Rect gruntKillsPosition, archerKillsPosition, grenadierKillsPosition, tankyKillsPosition;
	public Rect gobbleIceKillPosition, gobbleFireKillPosition, gobbleLightningKillPosition;
	public Rect enemyKillPointsPosition, bossKillPointsPosition;
	public Rect characterBonusPosition, totalPointsPosition;
	public Rect gruntKillsPointsPosition, archerKillsPointsPosition;
	public Rect grenadierKillsPointsPosition, tankyKillsPointsPosition;
	public Rect gobbleIceKillPointsPosition, gobbleFireKillPointsPosition, gobbleLightningKillPointsPosition;
	public Rect enemyKillPointsPointsPosition, bossKillPointsPointsPosition;
	public Rect characterBonusPointsPosition, totalPointsPointsPosition;
	public Rect youDiedPosition;
	public Rect mainMenuButton;

	// Use this for initialization
	void Start () {
		// This portion of the code sets everything up when the player is sent to the backend screen.
		string filePath = directory + textFilePath;
		if (!Directory.Exists (filePath)) {
			// If the text folder does not exist, then reset the game to the main menu.
			Application.LoadLevel (0);
			return;
		} else {
			scoreFileText = new List<string>();
			highScoreText = new List<string>();
		}
		
		GetScore ();
		// The layout is only set up when the file gave at least one line. An empty file falls
		// through to the menu reload below.
		if (scoreFileText.Count > 0) {
			ParseScoreFile ();

			// Maintaining the GUI position
			gruntKillsPosition.x = 5f;
			
			// The screen has two columns. Labels sit at x = 5 and at 50% of the width, and values
			// at 40% and 90%. On an 800-pixel-wide screen that is 5, 320, 400 and 720.
			gruntKillsPointsPosition.x = Screen.width*0.4f;
			archerKillsPosition.x = Screen.width*0.5f;
			archerKillsPointsPosition.x = Screen.width*0.9f;
			
			grenadierKillsPosition.x = 5f;
			// Each row sits just under the row above it in the same column, so the grunt and
			// archer rows, whose y and height come from the inspector, set the vertical place of
			// everything below them.
			grenadierKillsPosition.y = gruntKillsPosition.y + gruntKillsPosition.height;
			grenadierKillsPointsPosition.x = Screen.width*0.4f;
			grenadierKillsPointsPosition.y = grenadierKillsPosition.y;
			
			tankyKillsPosition.x = Screen.width*0.5f;
			tankyKillsPosition.y = archerKillsPosition.y + archerKillsPosition.height;
			tankyKillsPointsPosition.x = Screen.width*0.9f;
			tankyKillsPointsPosition.y = tankyKillsPosition.y;
			
			gobbleIceKillPosition.x = 5f;
			gobbleIceKillPosition.y = grenadierKillsPosition.y + grenadierKillsPosition.height;
			gobbleIceKillPointsPosition.x = Screen.width*0.4f;
			gobbleIceKillPointsPosition.y = gobbleIceKillPosition.y;
			
			gobbleFireKillPosition.x = Screen.width*0.5f;
			gobbleFireKillPosition.y = tankyKillsPosition.y + tankyKillsPosition.height;
			gobbleFireKillPointsPosition.x = Screen.width*0.9f;
			gobbleFireKillPointsPosition.y = gobbleFireKillPosition.y;
			
			gobbleLightningKillPosition.x = 5f;
			gobbleLightningKillPosition.y = gobbleIceKillPosition.y + gobbleIceKillPosition.height;
			gobbleLightningKillPointsPosition.x = Screen.width*0.4f;
			gobbleLightningKillPointsPosition.y = gobbleLightningKillPosition.y;
			
			enemyKillPointsPosition.x = 5f;
			enemyKillPointsPosition.y = Screen.height*0.5f;
			enemyKillPointsPointsPosition.x = Screen.width*0.4f;
			enemyKillPointsPointsPosition.y = enemyKillPointsPosition.y;
			
			bossKillPointsPosition.x = Screen.width*0.5f;
			bossKillPointsPosition.y = Screen.height*0.5f;
			bossKillPointsPointsPosition.x = Screen.width*0.9f;
			bossKillPointsPointsPosition.y = bossKillPointsPosition.y;
			
			characterBonusPosition.x = 5f;
			characterBonusPosition.y = Screen.height*0.7f;
			characterBonusPointsPosition.x = Screen.width*0.4f;
			characterBonusPointsPosition.y = characterBonusPosition.y;
			
			totalPointsPosition.x = 5f;
			totalPointsPosition.y = Screen.height*0.9f;
			totalPointsPointsPosition.x = Screen.width*0.4f;
			totalPointsPointsPosition.y = totalPointsPosition.y;
			
			// The name box's right edge lines up with the right value column. With width 1000 and
			// box width 200 it starts at 700.
			playNameBoxPosition.x = Screen.width*0.9f - playNameBoxPosition.width;
			playNameBoxPosition.y = Screen.height*0.72f;
			
			youDiedPosition.x = Screen.width*0.5f;
			youDiedPosition.y = characterBonusPosition.y;
			
			// This anchors the button to the bottom-right corner, using the width and height set
			// in the inspector.
			mainMenuButton.x = Screen.width - mainMenuButton.width;
			mainMenuButton.y = Screen.height - mainMenuButton.height;
		} else {
			Application.LoadLevel (0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// This section contains all of the GUI information to show scores and to ask for the player to put in their name for the high score list.
	void OnGUI () {
		// Start can return before the lists are created when the Text folder is missing, so this
		// null check keeps OnGUI from throwing in the frames before the menu level loads.
		if (scoreFileText != null && scoreFileText.Count > 0) {
			if (customSkin) {
				GUI.skin = customSkin;
			}
			// Text in the GUI that tells the player what type of score they have.
			// Killcount
			GUI.Label (gruntKillsPosition, "Grunts");
			GUI.Label (archerKillsPosition, "Archers");
			GUI.Label (grenadierKillsPosition, "Grenadier");
			GUI.Label (tankyKillsPosition, "Tanky");
			GUI.Label (gobbleIceKillPosition, "Gobble Ice");
			GUI.Label (gobbleFireKillPosition, "Gobble Fire");
			GUI.Label (gobbleLightningKillPosition, "Gobble Lightning");

			// Final Score
			GUI.Label (enemyKillPointsPosition, "Enemy Kill Points");
			GUI.Label (bossKillPointsPosition, "Boss Kill Points");
			GUI.Label (characterBonusPosition, "End Bonus");
			GUI.Label (totalPointsPosition, "Total Points");

			// The score values to go with their appropriate labels.
			// Killcount
			GUI.Label (gruntKillsPointsPosition, "x" + gruntKills.ToString());
			GUI.Label (archerKillsPointsPosition, "x" + archerKills.ToString());
			GUI.Label (grenadierKillsPointsPosition, "x" + grenadierKills.ToString());
			GUI.Label (tankyKillsPointsPosition, "x" + tankyKills.ToString());
			GUI.Label (gobbleIceKillPointsPosition, "x" + gobbleIceKill.ToString());
			GUI.Label (gobbleFireKillPointsPosition, "x" + gobbleFireKill.ToString());
			GUI.Label (gobbleLightningKillPointsPosition, "x" + gobbleLightningKill.ToString());

			// Final Score
			GUI.Label (enemyKillPointsPointsPosition, enemyKillPoints.ToString());
			GUI.Label (bossKillPointsPointsPosition, bossKillPoints.ToString());
			GUI.Label (characterBonusPointsPosition, characterBonus.ToString());
			GUI.Label (totalPointsPointsPosition, totalPoints.ToString());

			// The "You Died" text telling that the player has lost.
			if (characterBonus == 0) {
				GUI.Label (youDiedPosition, "YOU LOST!");
			}

			// The player's chance to put their name in the high score list.
			playerName = GUI.TextArea (playNameBoxPosition, playerName);

			// The button to go back to the main menu.
			if (GUI.Button (mainMenuButton, "Main Menu")) {
				// The score is written before the level changes, because nothing on this object
				// runs after LoadLevel.
				WriteScore();
				Application.LoadLevel (0);
			}
		}
	}

	// Retrieves the score information from the score value text file.
	void GetScore() {
		// Base file path
		string filePath = directory + textFilePath + "GameScore.txt";
		
		// If the base game text file exists, then retrieve it. Otherwise, return to the main menu.
		if (File.Exists (filePath)) {
			StreamReader reader = new StreamReader (filePath);
			// Peek returns -1 at the end of the file, so every line is read, including blank ones.
			while (reader.Peek () >= 0) {
				scoreFileText.Add(reader.ReadLine());
			}
			reader.Close ();
		} else {
			// LoadLevel does not stop this method. scoreFileText stays empty, so Start takes its
			// own else branch and loads the menu too.
			Application.LoadLevel (0);
		}
	}

	// This strips the text file of all of its text and gets the numbers necessary to place into the back end screen.
	void ParseScoreFile () {
		int scoreTextSize = scoreFileText.Count;
		for (int i = 0; i < scoreTextSize; i++) {
			// Looking for the values to match up to the appropriate variable.
			if (scoreFileText[i].Contains ("Grunt")) {
				int strSize = scoreFileText[i].Length;
				string value = string.Empty;
				// Every digit on the line is joined into one number, wherever it appears. "Grunt
				// Kills: 12" gives 12, but "Grunt2 Kills: 12" gives 212.
				for (int j = 0; j < strSize; j++) {
					if (char.IsDigit(scoreFileText[i][j])) {
						value += scoreFileText[i][j];
					}
				}
				// A line with no digits leaves the field as it was. A field with no matching line
				// stays 0, and a later matching line overwrites an earlier one.
				if (value.Length > 0) {
					gruntKills = int.Parse (value);
				}
			} else if (scoreFileText[i].Contains ("Archer")) {
				int strSize = scoreFileText[i].Length;
				string value = string.Empty;
				for (int j = 0; j < strSize; j++) {
					if (char.IsDigit(scoreFileText[i][j])) {
						value += scoreFileText[i][j];
					}
				}
				if (value.Length > 0) {
					archerKills = int.Parse (value);
				}
			} else if (scoreFileText[i].Contains ("Grenadier")) {
				int strSize = scoreFileText[i].Length;
				string value = string.Empty;
				for (int j = 0; j < strSize; j++) {
					if (char.IsDigit(scoreFileText[i][j])) {
						value += scoreFileText[i][j];
					}
				}
				if (value.Length > 0) {
					grenadierKills = int.Parse (value);
				}
			} else if (scoreFileText[i].Contains ("Tanky")) {
				int strSize = scoreFileText[i].Length;
				string value = string.Empty;
				for (int j = 0; j < strSize; j++) {
					if (char.IsDigit(scoreFileText[i][j])) {
						value += scoreFileText[i][j];
					}
				}
				if (value.Length > 0) {
					tankyKills = int.Parse (value);
				}
			} else if (scoreFileText[i].Contains ("Ice")) {
				int strSize = scoreFileText[i].Length;
				string value = string.Empty;
				for (int j = 0; j < strSize; j++) {
					if (char.IsDigit(scoreFileText[i][j])) {
						value += scoreFileText[i][j];
					}
				}
				if (value.Length > 0) {
					gobbleIceKill = int.Parse (value);
				}
			} else if (scoreFileText[i].Contains ("Fire")) {
				int strSize = scoreFileText[i].Length;
				string value = string.Empty;
				for (int j = 0; j < strSize; j++) {
					if (char.IsDigit(scoreFileText[i][j])) {
						value += scoreFileText[i][j];
					}
				}
				if (value.Length > 0) {
					gobbleFireKill = int.Parse (value);
				}
			} else if (scoreFileText[i].Contains ("Lightning")) {
				int strSize = scoreFileText[i].Length;
				string value = string.Empty;
				for (int j = 0; j < strSize; j++) {
					if (char.IsDigit(scoreFileText[i][j])) {
						value += scoreFileText[i][j];
					}
				}
				if (value.Length > 0) {
					gobbleLightningKill = int.Parse (value);
				}
			} else if (scoreFileText[i].Contains ("Enemy")) {
				int strSize = scoreFileText[i].Length;
				string value = string.Empty;
				for (int j = 0; j < strSize; j++) {
					if (char.IsDigit(scoreFileText[i][j])) {
						value += scoreFileText[i][j];
					}
				}
				if (value.Length > 0) {
					enemyKillPoints = int.Parse (value);
				}
			} else if (scoreFileText[i].Contains ("Boss")) {
				int strSize = scoreFileText[i].Length;
				string value = string.Empty;
				// The boss penalty can take the boss points, and with them the total, below 0, so
				// these two keep their minus sign.
				for (int j = 0; j < strSize; j++) {
					if (char.IsDigit(scoreFileText[i][j]) || scoreFileText[i][j] == '-') {
						value += scoreFileText[i][j];
					}
				}
				if (value.Length > 0) {
					bossKillPoints = int.Parse (value);
				}
			} else if (scoreFileText[i].Contains ("Bonus")) {
				int strSize = scoreFileText[i].Length;
				string value = string.Empty;
				for (int j = 0; j < strSize; j++) {
					if (char.IsDigit(scoreFileText[i][j])) {
						value += scoreFileText[i][j];
					}
				}
				if (value.Length > 0) {
					characterBonus = int.Parse (value);
				}
			} else if (scoreFileText[i].Contains ("Total")) {
				int strSize = scoreFileText[i].Length;
				string value = string.Empty;
				for (int j = 0; j < strSize; j++) {
					if (char.IsDigit(scoreFileText[i][j]) || scoreFileText[i][j] == '-') {
						value += scoreFileText[i][j];
					}
				}
				if (value.Length > 0) {
					totalPoints = int.Parse (value);
				}
			}
		}
	}
	
	// If the player chose to put their name into the high score list, then this function will allow it.
	void WriteScore() {
		// An empty name means the player chose not to enter the list, so no file is touched. The
		// check runs on the name cut at its first Return.
		RemoveReturnChar();
		if (playerName.Length > 0) {
			string filePath = directory + textFilePath + "HighScore.txt";
			if (File.Exists (filePath)) {
				// If the file path exists, then read in the previous scores and write on top of it.
				StreamReader reader = new StreamReader (filePath);
				while (reader.Peek () >= 0) {
					highScoreText.Add(reader.ReadLine());
				}
				reader.Close ();
				// The file holds pairs of lines, the total first and then the name, and each new
				// pair is appended after all existing lines.
				highScoreText.Add(totalPoints.ToString());
				highScoreText.Add(playerName);

				// Write(update) to same file
				StreamWriter writer = File.CreateText (filePath);
				int listSize = highScoreText.Count;
				for (int i = 0; i < listSize; i++) {
					writer.WriteLine(highScoreText[i]);
				}
				writer.Close();
			} else {
				// If it doesn't exist, then create it and write the score and player name to it.
				highScoreText.Add(totalPoints.ToString());
				highScoreText.Add(playerName);

				// Write(update)
				StreamWriter writer = File.CreateText (filePath);
				int listSize = highScoreText.Count;
				for (int i = 0; i < listSize; i++) {
					writer.WriteLine(highScoreText[i]);
				}
				writer.Close();
			}
		}
	}
	
	// This will remove the \n that gets sent to the end of the player name.
	void RemoveReturnChar() {
		int strSize = playerName.Length;
		for (int i = 0; i < strSize; i++) {
			if (playerName[i] == '\n') {
				// Everything from the first newline to the end is cut off. "Ann\nBob" becomes
				// "Ann", and a name that starts with a newline becomes empty.
				int remainder = strSize - i;
				playerName = playerName.Remove(i, remainder);
				break;
			}
		}
	}
}
