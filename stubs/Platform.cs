// Stand-in for Unity's platform services: PlayerPrefs (kept in a plain text file), Input, Screen,
// Application, Debug and the immediate-mode GUI, which records what it drew for the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Key-value settings. The file (PLAYERPREFS_PATH, default playerprefs.txt in the working
	/// directory) is read at first use and written when the application quits.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt"; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		internal static void Forget()
		{
			values = null;
		}

		public static void Save()
		{
			var lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return Values.TryGetValue(key, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static void SetString(string key, string value)
		{
			// Newlines become spaces so that each value fits on one line of the file; Unity keeps
			// a string's newlines.
			Values[key] = value.Replace("\n", " ");
		}
	}

	public static class Input
	{
		internal static bool buttonDown;
		internal static bool buttonUp;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button)
		{
			// Only button 0 is tracked, so buttons 1 and 2 always read false, unlike Unity.
			return button == 0 && buttonDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && buttonUp;
		}

		internal static void EndFrame()
		{
			buttonDown = false;
			buttonUp = false;
		}

		internal static void Clear()
		{
			EndFrame();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Both sizes can be set here by a host or test; in Unity they are read-only and follow the
		/// window.
		/// </summary>
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 600;
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			// Prints the address rather than opening it as Unity does.
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public enum FontStyle
	{
		Normal, Bold, Italic, BoldAndItalic
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public bool wordWrap;
		public FontStyle fontStyle;
		public int fontSize;
	}

	/// <summary>
	/// Draws nothing: each call is recorded in drawn, which holds the last frame's calls.
	/// </summary>
	public static class GUI
	{
		public struct Drawn
		{
			public Rect rect;
			public string texture;
			public string text;
		}

		public static readonly List<Drawn> drawn = new List<Drawn>();

		public static void DrawTexture(Rect position, Texture image)
		{
			drawn.Add(new Drawn { rect = position, texture = image?.name });
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			drawn.Add(new Drawn { rect = position, text = text });
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			drawn.Add(new Drawn { rect = position, text = text });
		}
	}
}
