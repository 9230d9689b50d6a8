// Stand-in for Unity's static services: Time, Screen, Input, Debug, PlayerPrefs (in memory, loaded from
// and saved to a plain text file), Resources, TextAsset, Application, the Android bridge and Gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.DeltaTime; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size here is always 540 by 960, while Unity reports the real display.
		/// </summary>
		public static int width { get { return 540; } }
		public static int height { get { return 960; } }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.keysDown.Contains(key); }
		/// <summary>
		/// This is true in every frame in which the key is held, while Unity's GetKeyDown is true
		/// only in the frame the key is pressed.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.WriteLine(message); }
	}

	/// <summary>Ints and strings by key; a file line is "int KEY=value" or "string KEY=value".</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
		static string path;

		internal static void Load(string file)
		{
			ints.Clear();
			strings.Clear();
			path = file;
			if (file == null || !File.Exists(file)) return;
			foreach (var line in File.ReadAllLines(file))
			{
				int space = line.IndexOf(' '), equals = line.IndexOf('=');
				if (space < 0 || equals < space) continue;
				string key = line.Substring(space + 1, equals - space - 1), value = line.Substring(equals + 1);
				if (line.StartsWith("int ")) ints[key] = int.Parse(value);
				else strings[key] = value;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { strings.Remove(key); ints[key] = value; }
		public static void SetString(string key, string value) { ints.Remove(key); strings[key] = value; }

		public static void Save()
		{
			if (path == null) return;
			File.WriteAllLines(path, ints.Select(p => "int " + p.Key + "=" + p.Value)
				.Concat(strings.Select(p => "string " + p.Key + "=" + p.Value)).OrderBy(l => l.Split(' ')[1], StringComparer.Ordinal));
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { Object o; return Engine.resources.TryGetValue(path, out o) ? o : null; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Application
	{
		/// <summary>
		/// The URL is only logged, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }
	}

	/// <summary>The Android bridge: the activity answers moveTaskToBack by sending the app to the background.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			if (className != "currentActivity" || methodName != "moveTaskToBack") throw new InvalidOperationException("No Java method " + className + "." + methodName);
			Debug.Log("Activity moved to the background");
			return (T)(object)true;
		}

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			if (className != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity") throw new InvalidOperationException("No Java field " + className + "." + fieldName);
			return (T)new AndroidJavaObject(fieldName);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { Engine.GizmoLines.Add(Tuple.Create(from, to, color)); }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>MainGame names this namespace and uses nothing from it.</summary>
	internal static class SceneManager { }
}
