using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the player: it starts a scene and carries out typed commands, one a line.
/// The game prints its own console output as it runs.
/// </summary>
public static class Host
{
	static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

	/// <summary>
	/// Resets the engine, builds "main" or "widgets" and runs the first frame, so every Start has run.
	/// </summary>
	public static void Start(string scene)
	{
		EngineHost.Reset(1);
		if (scene == "widgets")
			WidgetsScene.Build();
		else
			MainScene.Build();
		Frames(0);
	}

	/// <summary>
	/// Carries out one command; returns false once the application has quit.
	/// </summary>
	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		try
		{
			return Execute(words, line.Trim(), output);
		}
		catch (Exception exception) when (exception is FormatException || exception is IndexOutOfRangeException || exception is InvalidCastException)
		{
			output.WriteLine("bad command: " + line.Trim());
			return true;
		}
	}

	static bool Execute(string[] words, string line, TextWriter output)
	{
		switch (words[0])
		{
		case "wait":
			Frames(float.Parse(words[1], invariant), output);
			return true;
		case "show":
			Show(output);
			return true;
		case "mouse":
			EngineHost.SetMouse(float.Parse(words[1], invariant), float.Parse(words[2], invariant), words.Contains("down"), words.Contains("up"));
			Frames(0, output);
			return true;
		case "pause":
		case "resume":
			Catch(() => EngineHost.Pause(words[0] == "pause"), output);
			return true;
		case "quit":
			Catch(EngineHost.Quit, output);
			return false;
		}
		int dot = words[0].LastIndexOf('.');
		if (dot <= 0)
		{
			output.WriteLine("unknown command: " + words[0]);
			return true;
		}
		Press(words[0].Substring(0, dot), words[0].Substring(dot + 1), words.Length > 1 ? line.Substring(words[0].Length).Trim() : null, output);
		return true;
	}

	/// <summary>
	/// A button press: the public method of that name, with no parameter or one int, float or
	/// string, on the active object of that name, as a button's persistent call does.
	/// </summary>
	static void Press(string objectName, string methodName, string argument, TextWriter output)
	{
		GameObject[] targets = EngineHost.Objects.Where(o => o.name == objectName && o.activeInHierarchy).ToArray();
		if (targets.Length == 0)
		{
			output.WriteLine("unknown object: " + objectName);
			return;
		}
		int count = argument == null ? 0 : 1;
		foreach (MonoBehaviour script in targets.SelectMany(o => o.GetComponentsInChildren<MonoBehaviour>(false).Where(s => s.gameObject == o)))
		{
			MethodInfo method = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == count);
			if (method == null)
				continue;
			object[] args = count == 0 ? new object[0] : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, invariant) };
			Catch(() => method.Invoke(script, args), output);
			return;
		}
		output.WriteLine("unknown method: " + objectName + "." + methodName);
	}

	// Runs frames for that much game time, at least one; a script's exception is reported, once
	// per command, and the loop goes on, as the engine does.
	static void Frames(float seconds, TextWriter output = null)
	{
		var reported = new HashSet<string>();
		float end = Time.time + seconds - 0.0001f;
		do
			Catch(EngineHost.Step, output, reported);
		while (Time.time < end);
	}

	static void Catch(Action action, TextWriter output, HashSet<string> reported = null)
	{
		try
		{
			action();
		}
		catch (Exception exception)
		{
			Exception inner = exception is TargetInvocationException ? exception.InnerException : exception;
			string message = "exception: " + inner.GetType().Name + ": " + inner.Message + " " + inner.StackTrace?.Split('\n').FirstOrDefault(s => !s.Contains("System.Reflection"))?.Trim();
			if (reported == null || reported.Add(message))
				(output ?? Console.Out).WriteLine(message);
		}
	}

	/// <summary>
	/// The screen: the camera, the world's entities with their x, every active text, button,
	/// panel and image with a sprite, and what GUI drew in the last frame.
	/// </summary>
	static void Show(TextWriter output)
	{
		GameObject[] active = EngineHost.Objects.Where(o => o.activeInHierarchy).ToArray();
		foreach (Camera camera in active.Select(o => o.GetComponent<Camera>()).Where(c => c != null))
			output.WriteLine("camera " + Format(camera.transform.position));
		foreach (GameObject o in active.Where(o => o.GetComponent<GameEntity>() != null && (o.transform.parent == null || o.transform.parent.parent == null)))
			output.WriteLine("entity " + o.name + " x " + o.transform.position.x.ToString("0.##", invariant));
		foreach (Text text in active.Select(o => o.GetComponent<Text>()).Where(t => t != null))
			output.WriteLine("text " + text.name + ": " + text.text.Replace("\n", "\\n"));
		foreach (Button button in active.Select(o => o.GetComponent<Button>()).Where(b => b != null))
			output.WriteLine("button " + button.name + (button.interactable ? "" : " (not interactable)"));
		foreach (GameObject panel in active.Where(o => o.name.IndexOf("panel", StringComparison.OrdinalIgnoreCase) >= 0))
			output.WriteLine("panel " + panel.name + (panel.transform.parent != null ? " in " + panel.transform.parent.name : ""));
		foreach (Image image in active.Select(o => o.GetComponent<Image>()).Where(i => i != null && i.sprite != null))
			output.WriteLine("image " + image.name + ": " + image.sprite.name);
		foreach (GUI.Drawn drawn in GUI.drawn)
			output.WriteLine("gui " + drawn.rect + (drawn.texture != null ? " texture " + drawn.texture : "") + (drawn.text != null ? " text " + drawn.text : ""));
	}

	static string Format(Vector3 v)
	{
		return string.Format(invariant, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
	}
}
