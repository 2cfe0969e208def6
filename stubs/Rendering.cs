// Stands in for the Unity engine: cameras, renderers, materials, shaders, lights, particles, GUI and gizmos (state only).
using System.Collections.Generic;
namespace UnityEngine;

public class Camera : Behaviour
{
	public float depth, orthographicSize = 5, fieldOfView = 60, farClipPlane = 1000;
	public Rect rect = new Rect(0, 0, 1, 1);
	public bool orthographic;
	public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
	public float aspect => pixelWidth / pixelHeight;
	public float pixelWidth => Screen.width * rect.width;
	public float pixelHeight => Screen.height * rect.height;
	float F => 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
	public Vector3 WorldToViewportPoint(Vector3 p)
	{
		Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
		float x = orthographic ? v.x / (orthographicSize * aspect) : v.x * F / (aspect * v.z), y = orthographic ? v.y / orthographicSize : v.y * F / v.z;
		return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, v.z);
	}
	public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
	public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
}

public class Renderer : Component
{
	Material[] mats = new Material[0];
	bool own;
	public bool enabled = true;
	/// <summary>
	/// Assumes a unit-cube mesh at the transform; Unity's bounds enclose the real mesh in world
	/// space.
	/// </summary>
	public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { mats = new[] { value }; own = false; } }
	public Material material
	{
		get
		{
			if (mats.Length == 0 || mats[0] == null) mats = new[] { new Material((Shader)null) { name = "Default-Material" } };
			if (!own) { mats = System.Array.ConvertAll(mats, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }); own = true; }
			return mats[0];
		}
	}
	internal override void Cloned() { own = false; }
}

public class MeshRenderer : Renderer { }

public class LineRenderer : Renderer
{
	/// <summary>
	/// Stores nothing here; Unity keeps it as point i of the line.
	/// </summary>
	public void SetPosition(int i, Vector3 p) { }
}

public class TrailRenderer : Renderer
{
	public float time = 5;
}

public class Texture : Object { }

public class Texture2D : Texture { }

public class Shader : Object
{
	internal static Dictionary<string, object> globals = new();
	public static int globalMaximumLOD = int.MaxValue;
	public static void SetGlobalFloat(string n, float v) => globals[n] = v;
	public static void SetGlobalColor(string n, Color v) => globals[n] = v;
	public static void SetGlobalVector(string n, Vector4 v) => globals[n] = v;
	public static Vector4 GetGlobalVector(string n) => globals.TryGetValue(n, out var v) ? v is Vector4 w ? w : v is Color c ? c : default : default;
}

public class Material : Object
{
	internal Dictionary<string, object> props = new();
	/// <summary>
	/// Ignores the shader, which a Unity material renders with.
	/// </summary>
	public Material(Shader shader) { }
	public Material(Material m) { name = m.name; props = new Dictionary<string, object>(m.props); }
	T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
	public void SetColor(string n, Color c) => props[n] = c;
	public Color GetColor(string n) => Get(n, Color.white);
	public void SetFloat(string n, float f) => props[n] = f;
	public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST.offset"] = v;
	public Vector2 GetTextureOffset(string n) => Get(n + "_ST.offset", Vector2.zero);
	public void SetTextureScale(string n, Vector2 v) => props[n + "_ST.scale"] = v;
}

public class RenderSettings : Object
{
	public static Color ambientLight;
	internal static void Reset()
	{
		ambientLight = new Color(0.2f, 0.2f, 0.2f);
	}
}

public class Light : Behaviour
{
	public Color color = Color.white;
	public float intensity = 1;
}

public class ParticleSystem : Component
{
	bool play;
	public bool playOnAwake = true;
	public bool isPlaying => play;
	ParticleSystem[] All(bool w) => w ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
	public void Play(bool withChildren = true) { foreach (var p in All(withChildren)) p.play = true; }
	public void Stop(bool withChildren = true) { foreach (var p in All(withChildren)) p.play = false; }
	/// <summary>
	/// Clear and Emit do nothing here; Unity removes particles or emits count new ones.
	/// </summary>
	public void Clear(bool withChildren = true) { }
	public void Emit(int count) { }
	internal override void Live(bool on)
	{
		if (on && playOnAwake) Play(false);
		else if (!on) play = false;
	}
}

public static class Gizmos
{
	public static Color color = Color.white;
	public static Matrix4x4 matrix = Matrix4x4.identity;
	public static void DrawIcon(Vector3 c, string name) { }
	public static void DrawSphere(Vector3 c, float r) { }
	/// <summary>
	/// Only counts on Host; Unity draws wire spheres and lines in the Scene view.
	/// </summary>
	public static void DrawWireSphere(Vector3 c, float r) { Host.GizmoSpheres++; }
	public static void DrawCube(Vector3 c, Vector3 s) { }
	public static void DrawLine(Vector3 a, Vector3 b) { Host.GizmoLines++; Host.GizmoLine = a; }
}

public enum TextAnchor { LowerLeft = 6 }
public enum FontStyle { Normal }

public class GUIStyle
{
	public TextAnchor alignment;
	public int fontSize;
	public FontStyle fontStyle;
	public bool richText, wordWrap;
	public GUIStyle() { }
	public GUIStyle(GUIStyle o) { if (o != null) { alignment = o.alignment; fontSize = o.fontSize; fontStyle = o.fontStyle; richText = o.richText; wordWrap = o.wordWrap; } }
}

public class GUISkin : Object
{
	public GUIStyle label = new(), box = new();
}

public static class GUI
{
	public static GUISkin skin = new();
	public static Color color = Color.white;
	/// <summary>
	/// Draws nothing here, unlike Unity's GUI.Label.
	/// </summary>
	public static void Label(Rect r, string text) { }
}
