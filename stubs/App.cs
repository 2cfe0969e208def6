// Stands in for the Unity engine: Time, Screen, Application, SystemInfo, PlayerPrefs, Debug, Resources, Handheld.
using System;
using System.Collections.Generic;
using System.IO;
namespace UnityEngine;

public static class Time
{
	internal static double t, rt;
	public static float deltaTime { get; internal set; }
	public static float unscaledDeltaTime { get; internal set; }
	public static float time => (float)t;
	public static float realtimeSinceStartup => (float)rt;
	public static float fixedDeltaTime { get; set; } = 0.02f;
	public static float timeScale { get; set; } = 1;
	public static int frameCount { get; internal set; }
	internal static void Reset()
	{
		t = rt = 0;
		deltaTime = unscaledDeltaTime = 0;
		fixedDeltaTime = 0.02f;
		timeScale = 1;
		frameCount = 0;
	}
}

public static class Screen
{
	public static int width { get; internal set; } = 1280;
	public static int height { get; internal set; } = 720;
	public static int sleepTimeout;
}

public static class Application
{
	public static int loadedLevel { get; internal set; }
	public static string loadedLevelName { get; internal set; } = "";
	public static int targetFrameRate = -1;
	public static void LoadLevel(int index) => World.pending = index;
	public static void LoadLevel(string name) => World.pending = name;
	/// <summary>
	/// In this stub Quit only logs a line, unlike Unity, where it closes the player.
	/// </summary>
	public static void Quit() => Debug.Log("Application.Quit");
}

public static class SystemInfo
{
	public static int processorCount => Host.ProcessorCount;
}

public static class PlayerPrefs
{
	internal static Dictionary<string, object> d = new();
	static T Get<T>(string k, T def) => d.TryGetValue(k, out var v) && v is T t ? t : def;
	public static int GetInt(string k, int def = 0) => Get(k, def);
	public static float GetFloat(string k, float def = 0) => Get(k, def);
	public static void SetInt(string k, int v) => d[k] = v;
	public static void SetFloat(string k, float v) => d[k] = v;
	public static void DeleteAll() => d.Clear();
}

public static class Debug
{
	/// <summary>
	/// Always true in this stub, whereas Unity reports true only for development builds and the
	/// editor.
	/// </summary>
	public static bool isDebugBuild => true;
	public static void Log(object m) => Console.WriteLine(m);
	public static void LogError(object m) => Console.WriteLine("Error: " + m);
}

public class TextAsset : Object
{
	internal string t = "";
	public string text => t;
}

public static class Resources
{
	static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
	static TextAsset Asset(string f) => new TextAsset { name = Path.GetFileNameWithoutExtension(f), t = File.ReadAllText(f) };
	static string Find(string path, bool dir)
	{
		string cur = Root;
		var s = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < s.Length && cur != null; i++)
		{
			bool file = i == s.Length - 1 && !dir;
			if (!Directory.Exists(cur)) return null;
			cur = Array.Find(file ? Directory.GetFiles(cur) : Directory.GetDirectories(cur),
				e => string.Equals(file ? Path.GetFileNameWithoutExtension(e) : Path.GetFileName(e), s[i], StringComparison.OrdinalIgnoreCase));
		}
		return cur;
	}
	/// <summary>
	/// Every file loads as a TextAsset in this stub, unlike Unity, which returns the asset's own
	/// type.
	/// </summary>
	public static Object Load(string path) => Find(path, false) is string f ? Asset(f) : null;
	public static T Load<T>(string path) where T : Object => Load(path) as T;
	public static Object[] LoadAll(string folder)
	{
		string dir = Find(folder, true);
		if (dir == null || !Directory.Exists(dir)) return new Object[0];
		var a = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
		Array.Sort(a, StringComparer.Ordinal);
		return Array.ConvertAll(a, f => (Object)Asset(f));
	}
	public static Object[] LoadAll(string folder, Type t) => Array.FindAll(LoadAll(folder), o => t.IsInstanceOfType(o));
	public static T[] LoadAll<T>(string folder) where T : Object => Array.ConvertAll(LoadAll(folder, typeof(T)), o => (T)o);
}

public enum FullScreenMovieControlMode { CancelOnInput = 2 }

public static class Handheld
{
	/// <summary>
	/// Returns true without playing anything, unlike Unity, which plays the movie.
	/// </summary>
	public static bool PlayFullScreenMovie(string path, Color bg, FullScreenMovieControlMode mode) => true;
}
