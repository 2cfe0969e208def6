// Stands in for the Unity engine's player loop: the host's part (not Unity API) that builds levels, runs frames and sets input.
using System;
namespace UnityEngine;

public static class Host
{
	public static int ProcessorCount = 4;
	public static bool SignedIn;
	internal static bool mogaOn, mogaPro;
	public static int GizmoLines, GizmoSpheres;	// gizmo calls drawn, and the last line's start
	public static Vector3 GizmoLine;
	public static void Reset()
	{
		World.Reset();
		Time.Reset();
		Input.Reset();
		PlayerPrefs.DeleteAll();
		Shader.globals.Clear();
		Shader.globalMaximumLOD = int.MaxValue;
		RenderSettings.Reset();
		LayerMask.Reset();
		Physics.gravity = new Vector3(0, -9.81f, 0);
		Application.loadedLevel = 0;
		Application.loadedLevelName = "";
		ScreenSize(1280, 720);
		Screen.sleepTimeout = 0;
		Application.targetFrameRate = -1;
		ProcessorCount = 4;
		SignedIn = mogaOn = mogaPro = false;
		GizmoLines = GizmoSpheres = 0;
	}
	public static void Register(int index, string name, Action build) => World.levels.Add((index, name, build));
	public static void Load(int index) => World.Load(index);
	public static void Load(string name) => World.Load(name);
	public static void Run(int frames = 1, float dt = 1f / 60f)
	{
		for (int i = 0; i < frames; i++) World.Frame(dt);
	}
	public static void Key(string name, bool down) => Input.Set(name, down);
	public static void Key(KeyCode key, bool down) => Input.Set(Input.Name(key), down);
	public static void Axis(string name, float value) => Input.axes[name] = value;
	public static void Joysticks(params string[] names) => Input.joysticks = (string[])names.Clone();
	public static void Pointer(bool down, float x, float y) => Input.Pointer(down, x, y);
	public static void Moga(bool connected, bool pro)
	{
		mogaOn = connected;
		mogaPro = pro;
		Moga_Input.RegisterMogaController();
	}
	public static void ScreenSize(int width, int height)
	{
		Screen.width = width;
		Screen.height = height;
	}
	public static void DrawGizmos()
	{
		foreach (var g in World.objects.ToArray())
			if (g.activeInHierarchy) foreach (var c in g.comps.ToArray()) if (c.live) World.Send(c, "OnDrawGizmos");
	}
}
