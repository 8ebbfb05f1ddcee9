// Stand-in for UnityEngine's Time, PlayerPrefs, Application and Debug: not the engine; only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	/// <summary>One frame is 1/60 s.</summary>
	public static class Time {
		static long frames;
		public static float time => frames / 60f;
		public static float deltaTime { get; private set; }
		internal static void Advance() { frames++; deltaTime = 1f / 60f; }
		internal static void Reset() { frames = 0; deltaTime = 0f; }
	}

	/// <summary>Kept in memory, or in the file that the host names (rewritten on every change).</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		/// <summary>null: in memory, cleared. A path: loads that file if it exists; every Set writes it.</summary>
		public static void UseFile(string pathOrNull) {
			values.Clear();
			file = pathOrNull;
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file)) {
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				if (p[0] == "i") values[p[1]] = int.Parse(p[2], CultureInfo.InvariantCulture);
				else if (p[0] == "f") values[p[1]] = float.Parse(p[2], CultureInfo.InvariantCulture);
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { values[key] = value; Save(); }

		static void Save() {
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
				lines.Add((kv.Value is int ? "i\t" : "f\t") + kv.Key + "\t" + ((IFormattable)kv.Value).ToString("R", CultureInfo.InvariantCulture));
			File.WriteAllLines(file, lines);
		}
	}

	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
		Android = 11, LinuxPlayer = 13, LinuxEditor = 16
	}

	public static class Application {
		/// <summary>A desktop player unless the host sets another.</summary>
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string identifier = "com.example.lostshapes";
		public static int targetFrameRate = -1;
		/// <summary>Set by Quit; the host's loop ends on it.</summary>
		public static bool quitRequested;

		public static void Quit() { Console.Out.WriteLine("Application.Quit"); quitRequested = true; }
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) {
			Console.Out.WriteLine("DrawLine " + start + " " + end);
		}
	}
}
