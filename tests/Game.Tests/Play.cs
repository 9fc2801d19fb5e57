using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts read the working directory and the engine's statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays in a fresh temporary working directory, since the scripts build the Text
/// folder's path from it, drives the game through the host's commands and collects what it prints.
/// </summary>
public abstract class Play : IDisposable
{
	readonly string previousDirectory = Directory.GetCurrentDirectory();
	readonly string root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> printed = new List<string>();

	protected Play()
	{
		Directory.CreateDirectory(Path.Combine(root, "run"));
		Directory.SetCurrentDirectory(Path.Combine(root, "run"));
		Engine.Output = printed.Add;
	}

	public void Dispose()
	{
		Directory.SetCurrentDirectory(previousDirectory);
		Engine.Output = Console.WriteLine;
		Directory.Delete(root, true);
	}

	/// <summary>The Text folder as the scripts name it: the working directory joined to "\Text\".</summary>
	protected static string TextFile(string name)
	{
		return Directory.GetCurrentDirectory() + "\\Text\\" + name;
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Host.Command(command);
	}

	/// <summary>The texts the GUI drew in the last frame, of one kind or of all.</summary>
	protected static List<string> Drawn(string kind = null)
	{
		return GUI.Drawn.Where(r => kind == null || r.kind == kind).Select(r => r.text).ToList();
	}

	/// <summary>Clicks the middle of the first thing of that kind drawn last frame.</summary>
	protected static void ClickOn(string kind)
	{
		Rect r = GUI.Drawn.First(d => d.kind == kind).rect;
		Input.Click(r.x + r.width / 2, r.y + r.height / 2, 0);
	}
}
