using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the host's main scene for a test, on a fresh settings file and a fixed random seed, and
/// drives it with the host's own commands; what the game prints is kept in Output.
/// </summary>
public static class GameScene
{
	public static readonly StringWriter Output = new StringWriter();

	// Runs before the scene is built: a test may write the settings that the game itself writes.
	public static void Start(Action before = null, int seed = 1)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		Open(before, seed);
	}

	// Quits, which writes the settings file, and starts the scene again on it.
	public static void Restart()
	{
		Press("quit");
		Open(null, 1);
	}

	static void Open(Action before, int seed)
	{
		Console.SetOut(Output);
		Output.GetStringBuilder().Clear();
		EngineHost.Reset(seed);
		before?.Invoke();
		MainScene.Build();
		Press("wait 0");
	}

	// A typed host command; returns what it printed.
	public static string Press(string command)
	{
		int start = Output.GetStringBuilder().Length;
		Host.Execute(command, Output);
		return Output.ToString().Substring(start);
	}

	public static string Screen()
	{
		return Press("show");
	}

	public static T Find<T>() where T : Component
	{
		return EngineHost.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	// The text of the active Text object of that name.
	public static string Text(string name)
	{
		return EngineHost.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Text>()).First(t => t != null).text;
	}

	public static bool Shown(string name)
	{
		return EngineHost.Objects.Any(o => o.name == name && o.activeInHierarchy);
	}
}
