// The host: it does the Unity engine's part for the game scripts. It loads a level (0, the main
// menu, unless a level number is given), builds the level's objects in code (Levels.cs), then
// reads an input script from stdin and runs frames, printing what the scripts log, each level it
// loads and, on `screen`, what the GUI drew.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Host.Start(args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 0);
		Host.Run(Console.In);
		return 0;
	}
}

/// <summary>The frame loop driver and the input script; the tests drive the game through it too.</summary>
public static class Host
{
	public static void Start(int level)
	{
		Engine.Reset();
		Screen.width = 1024;
		Screen.height = 768;
		Engine.LevelBuilder = BuildLevel;
		Engine.Load(level);
	}

	static void BuildLevel(int level)
	{
		bool built = Levels.Build(level);
		Engine.Output(built ? "Loaded level " + level + " (" + Levels.Names[level] + ")"
			: "Loaded level " + level + ": no such level is built, so the scene is empty");
	}

	/// <summary>Runs up to n frames; stops early once the game quits.</summary>
	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++)
			Engine.Step();
	}

	public static void Run(TextReader input)
	{
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			Command(line);
		if (Engine.QuitRequested)
			Engine.Output("Application.Quit: the game ends");
	}

	/// <summary>One line of the input script (see README.md).</summary>
	public static void Command(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#", StringComparison.Ordinal))
			return;
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "frames":
				Frames(int.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "press":
				Input.PressKey(Key(words[1]));
				break;
			case "hold":
				if (words[1] == "mouse")
					Input.HoldMouse(int.Parse(words[2], CultureInfo.InvariantCulture));
				else
					Input.HoldKey(Key(words[1]));
				break;
			case "release":
				if (words[1] == "mouse")
					Input.ReleaseMouse(int.Parse(words[2], CultureInfo.InvariantCulture));
				else
					Input.ReleaseKey(Key(words[1]));
				break;
			case "axis":
				int split = rest.LastIndexOf(' ');
				Input.SetAxis(rest.Substring(0, split), Number(rest.Substring(split + 1)));
				break;
			case "mouse":
				Input.MoveMouse(Number(words[1]), Number(words[2]));
				break;
			case "click":
				Click(words, rest);
				break;
			case "type":
				Input.Type(rest.Replace("\\n", "\n"));
				break;
			case "screen":
				foreach (GUIRecord record in GUI.Drawn)
					Engine.Output("  " + record);
				break;
			default:
				Engine.Output("Unknown command: " + line);
				break;
		}
	}

	/// <summary>`click X Y [B]`, or `click TEXT` for the button or toggle drawn last frame with that
	/// text.</summary>
	static void Click(string[] words, string rest)
	{
		float x;
		if (words.Length >= 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
		{
			Input.Click(x, Number(words[2]), words.Length > 3 ? int.Parse(words[3], CultureInfo.InvariantCulture) : 0);
			return;
		}
		foreach (GUIRecord record in GUI.Drawn)
		{
			if ((record.kind == "Button" && record.text == rest) || (record.kind == "Toggle" && record.text.StartsWith(rest + " [", StringComparison.Ordinal)))
			{
				Input.Click(record.rect.x + record.rect.width * 0.5f, record.rect.y + record.rect.height * 0.5f, 0);
				return;
			}
		}
		Engine.Output("Nothing to click drawn with the text: " + rest);
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
