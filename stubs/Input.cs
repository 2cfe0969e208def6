// Stands in for the Unity engine: Input (keys, axes, joysticks, mouse and first touch as the host sets them).
using System.Collections.Generic;
namespace UnityEngine;

public enum KeyCode
{
	None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
	Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
	A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	UpArrow = 273, DownArrow, RightArrow, LeftArrow, RightShift = 303, LeftShift, RightControl, LeftControl, Menu = 319,
	Mouse0 = 323, Mouse1, Mouse2,
	JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
	JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
	JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch
{
	public int fingerId;
	public Vector2 position, deltaPosition;
	public TouchPhase phase;
}

public static class Input
{
	internal static HashSet<string> keys = new(), down = new(), up = new();
	internal static Dictionary<string, float> axes = new();
	internal static string[] joysticks = new string[0];
	internal static bool[] mouse = new bool[3], mDown = new bool[3], mUp = new bool[3];
	internal static Vector3 pos, last;
	internal static string Name(KeyCode k) => k switch
	{
		>= KeyCode.Alpha0 and <= KeyCode.Alpha9 => ((int)k - 48).ToString(),
		>= KeyCode.JoystickButton0 and <= KeyCode.JoystickButton19 => "joystick button " + (k - KeyCode.JoystickButton0),
		>= KeyCode.Mouse0 and <= KeyCode.Mouse2 => "mouse " + (k - KeyCode.Mouse0),
		KeyCode.UpArrow => "up", KeyCode.DownArrow => "down", KeyCode.LeftArrow => "left", KeyCode.RightArrow => "right",
		_ => k.ToString().ToLowerInvariant()
	};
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
	public static float GetAxis(string a) => axes.TryGetValue(a, out var v) ? v : 0;
	public static float GetAxisRaw(string a) => GetAxis(a);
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
			position = pos, deltaPosition = d,
			phase = mDown[0] ? TouchPhase.Began : mUp[0] ? TouchPhase.Ended : d == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved
		};
	}
}
