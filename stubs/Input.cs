// Stands in for the Unity engine: Input (keys, axes, joysticks, mouse and first touch as the host sets them).
using System.Collections.Generic;
namespace UnityEngine;

public enum KeyCode
{
	Escape = 27, Menu = 319,
	JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
	JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11
}

public enum TouchPhase { Began, Moved, Stationary, Ended }

public struct Touch
{
	public Vector2 deltaPosition;
	public TouchPhase phase;
}

public static class Input
{
	internal static HashSet<string> keys = new(), down = new(), up = new();
	internal static Dictionary<string, float> axes = new();
	internal static string[] joysticks = new string[0];
	internal static bool[] mouse = new bool[3], mDown = new bool[3], mUp = new bool[3];
	internal static Vector3 pos, last;
	internal static string Name(KeyCode k) => k >= KeyCode.JoystickButton0 ? "joystick button " + (k - KeyCode.JoystickButton0) : k.ToString().ToLowerInvariant();
	internal static void Set(string k, bool d)
	{
		if (d == keys.Contains(k)) return;
		if (d) { keys.Add(k); down.Add(k); } else { keys.Remove(k); up.Add(k); }
	}
	internal static void Pointer(bool d, float x, float y)
	{
		pos = new Vector3(x, y, 0);
		if (d == mouse[0]) return;
		mouse[0] = d;
		(d ? mDown : mUp)[0] = true;
	}
	internal static void EndFrame()
	{
		down.Clear();
		up.Clear();
		mDown = new bool[3];
		mUp = new bool[3];
		last = pos;
	}
	internal static void Reset()
	{
		keys.Clear();
		axes.Clear();
		joysticks = new string[0];
		mouse = new bool[3];
		pos = last = Vector3.zero;
		EndFrame();
	}
	public static bool GetKey(string k) => keys.Contains(k);
	public static bool GetKeyDown(string k) => down.Contains(k);
	public static bool GetKeyUp(string k) => up.Contains(k);
	public static bool GetKey(KeyCode k) => keys.Contains(Name(k));
	public static bool GetKeyDown(KeyCode k) => down.Contains(Name(k));
	public static bool GetKeyUp(KeyCode k) => up.Contains(Name(k));
	/// <summary>
	/// An axis the host never set reads 0 in this stub, while Unity throws for an axis missing from
	/// its input settings.
	/// </summary>
	public static float GetAxis(string a) => axes.TryGetValue(a, out var v) ? v : 0;
	public static string[] GetJoystickNames() => (string[])joysticks.Clone();
	public static bool GetMouseButton(int b) => mouse[b];
	public static bool GetMouseButtonDown(int b) => mDown[b];
	public static bool GetMouseButtonUp(int b) => mUp[b];
	public static Vector3 mousePosition => pos;
	public static int touchCount => mouse[0] || mUp[0] ? 1 : 0;
	public static Touch GetTouch(int i)
	{
		if (i >= touchCount) throw new System.ArgumentException("Index out of bounds.");
		Vector2 d = pos - last;
		return new Touch
		{
			deltaPosition = d,
			phase = mDown[0] ? TouchPhase.Began : mUp[0] ? TouchPhase.Ended : d == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved
		};
	}
}
