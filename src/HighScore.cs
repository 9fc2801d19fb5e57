using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Reads HighScore.txt as pairs of lines, a score line then a name line, and shows them sorted with
/// the highest first.
/// </summary>
public class HighScore : MonoBehaviour
{
	/// <summary>
	/// The path is built from the process working directory with a backslash separator.
	/// </summary>
	string directory = Directory.GetCurrentDirectory();
	string textFilePath = "\\Text\\";
	List<string> highScoreFile;
	List<int> highScoreInts;
	List<string> highScoreNames;
	
	public Rect firstNamePosition;
	public Rect firstScorePosition;
	
	public GUISkin mySkin;
	
	public Rect mainMenuButton;
	
	// Use this for initialization
	void Start ()
	{
		highScoreFile = new List<string>();
		highScoreInts = new List<int>();
		highScoreNames = new List<string>();
		
		ReadHighScore();
		
		// Layout is only set when the file had lines; OnGUI draws only the scores parsed from them.
		if(highScoreFile.Count > 0)
		{
			ParseScoreName();
			BubbleSort();
			//Set Draw Position
			firstNamePosition.x = Screen.width * 0.33f - firstNamePosition.width * 0.5f;
			firstNamePosition.y = Screen.height * 0.05f;
			
			firstScorePosition.x = Screen.width * 0.66f;
			firstScorePosition.y = Screen.height * 0.05f;
		}
		
		mainMenuButton.x = Screen.width - mainMenuButton.width;
		mainMenuButton.y = Screen.height - mainMenuButton.height;
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	
	
	/// <summary>
	/// A missing file leaves the list empty and the screen shows only the menu button.
	/// </summary>
	void ReadHighScore()
	{
		
		string path = directory + textFilePath + "HighScore.txt";
		
		if(File.Exists(path))
		{

			StreamReader reader = new StreamReader(path);
			 while (reader.Peek() >= 0)
			{
            	highScoreFile.Add(reader.ReadLine());
			}
			reader.Close();
		}
	}
	
	/// <summary>
	/// Even lines are scores and odd lines are names. Characters other than digits and the minus
	/// sign are dropped, so "Score: 1,200" becomes 1200 and "-650" stays -650; a score line with
	/// no digits or no name line after it adds nothing, and neither does its name, so scores and
	/// names stay in pairs.
	/// </summary>
	void ParseScoreName()
	{
		int highScoreFileSize = highScoreFile.Count;
		
		for(int i = 0; i < highScoreFileSize; i++)
		{
			if(i % 2 == 0)
			{
				int size = highScoreFile[i].Length;
				string tempNumbers = string.Empty;
				for(int j = 0; j < size; j++)
				{
					if(char.IsDigit(highScoreFile[i][j]) || highScoreFile[i][j] == '-')
					{
						tempNumbers += highScoreFile[i][j];
					}
				}
				if(tempNumbers.Length > 0 && i + 1 < highScoreFileSize)
				{
					// int.Parse throws on overflow when the digit run exceeds the int range.
					highScoreInts.Add(int.Parse(tempNumbers));
				}
			}
			else if(highScoreNames.Count < highScoreInts.Count) //odd leaves name
			{
				highScoreNames.Add(highScoreFile[i]);
			}
		}	
	}
	
	/// <summary>
	/// Sorts in descending order and swaps names along with scores, so both lists must be the same
	/// length.
	/// </summary>
	void BubbleSort()
	{
		int size = highScoreInts.Count;
		
		for(int i = 0; i < size; i++)
		{
			for(int j = 0; j < size - 1; j++)
			{
				int tempInt = highScoreInts[j];
				string tempName = highScoreNames[j];
				if(highScoreInts[j +1] > tempInt)
				{
					highScoreInts[j] = highScoreInts[j +1];
					highScoreInts[j + 1] = tempInt;
					
					highScoreNames[j] = highScoreNames[j +1];
					highScoreNames[j + 1] = tempName;
				}
			}
		}
	}
	
	void OnGUI()
	{
		if(mySkin)
		{
			GUI.skin = mySkin;
		}
		
		
		// The first entry is drawn before size is checked, so at least one parsed score and name
		// are needed.
		if(highScoreInts.Count > 0)
		{
			//fewer than ten entries, draw them all
			if(highScoreInts.Count < 10)
			{
					int size = highScoreInts.Count;
				
					GUI.Label(firstNamePosition, highScoreNames[0]);
					GUI.Label(firstScorePosition, highScoreInts[0].ToString());
				
				if(size > 1)
				{
					Rect[] textNamePosition= new Rect[size - 1];
					Rect[] textScorePosition= new Rect[size - 1];
					for(int i = 1; i < size; i++)
					{
						textNamePosition[i-1].x = firstNamePosition.x;
						// Row i sits i label-heights below the first row.
						textNamePosition[i-1].y = firstNamePosition.y + firstNamePosition.height * i;
						textNamePosition[i-1].width = firstNamePosition.width;
						textNamePosition[i-1].height = firstNamePosition.height;
						
						textScorePosition[i-1].x = firstScorePosition.x;
						textScorePosition[i-1].y = firstScorePosition.y + firstScorePosition.height * i;
						textScorePosition[i-1].width = firstScorePosition.width;
						textScorePosition[i-1].height = firstScorePosition.height;
						
						GUI.Label(textNamePosition[i-1], highScoreNames[i]);
						GUI.Label(textScorePosition[i-1], highScoreInts[i].ToString());
					}
				}
			}
			else //show only top ten!
			{
				GUI.Label(firstNamePosition, highScoreNames[0]);
				GUI.Label(firstScorePosition, highScoreInts[0].ToString());
				
				Rect[] textNamePosition= new Rect[9];
				Rect[] textScorePosition= new Rect[9];
				for(int i = 1; i < 10; i++)
				{
					textNamePosition[i-1].x = firstNamePosition.x;
					textNamePosition[i-1].y = firstNamePosition.y + firstNamePosition.height * i;
					textNamePosition[i-1].width = firstNamePosition.width;
					textNamePosition[i-1].height = firstNamePosition.height;
					
					textScorePosition[i-1].x = firstScorePosition.x;
					textScorePosition[i-1].y = firstScorePosition.y + firstScorePosition.height * i;
					textScorePosition[i-1].width = firstScorePosition.width;
					textScorePosition[i-1].height = firstScorePosition.height;
					
					GUI.Label(textNamePosition[i-1], highScoreNames[i]);
					GUI.Label(textScorePosition[i-1], highScoreInts[i].ToString());
				}
			}
		}

		if(GUI.Button(mainMenuButton, "Main Menu"))
		{
			// Loads the scene at build index 0.
			Application.LoadLevel(0);
		}
	}
}
