// Stands in for the Unity engine: cameras, renderers, materials, shaders, lights, particles, GUI and gizmos (state only).
using System.Collections.Generic;
namespace UnityEngine;

public class Camera : Behaviour
{
	float? asp;
	public float depth, orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
	public Rect rect = new Rect(0, 0, 1, 1);
	public bool orthographic;
	public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
	public int cullingMask = -1;
	public float aspect { get => asp ?? pixelWidth / pixelHeight; set => asp = value; }
	public float pixelWidth => Screen.width * rect.width;
	public float pixelHeight => Screen.height * rect.height;
	public static Camera main
	{
		get
		{
			var all = FindObjectsOfType<Camera>();
			var l = System.Array.FindAll(all, c => c.enabled);
			var m = System.Array.Find(l, c => c.tag == "MainCamera" || c.tag == "Main Camera" || c.name == "Main Camera");
			return m ?? (l.Length > 0 ? l[0] : null);
		}
	}
	float F => 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
	public Vector3 WorldToViewportPoint(Vector3 p)
	{
		Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
		float x = orthographic ? v.x / (orthographicSize * aspect) : v.x * F / (aspect * v.z), y = orthographic ? v.y / orthographicSize : v.y * F / v.z;
		return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, v.z);
	}
	public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
	public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
	public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, s.z);
	public Vector3 ViewportToWorldPoint(Vector3 v)
	{
		float x = v.x * 2 - 1, y = v.y * 2 - 1;
		Vector3 l = orthographic ? new Vector3(x * orthographicSize * aspect, y * orthographicSize, v.z) : new Vector3(x * aspect * v.z / F, y * v.z / F, v.z);
		return transform.position + transform.rotation * l;
	}
	public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
	public Ray ScreenPointToRay(Vector3 s)
	{
		Vector3 a = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), b = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane + 1));
		return new Ray(a, b - a);
	}
}

public class Renderer : Component
{
	Material[] mats = new Material[0];
	bool own;
	Vector3 size = Vector3.one;
	public bool enabled = true;
	public bool isVisible => enabled && g.activeInHierarchy;
	public Bounds bounds { get => new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); set => size = value.size; }
	public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { mats = new[] { value }; own = false; } }
	public Material[] sharedMaterials { get => (Material[])mats.Clone(); set { mats = (Material[])value.Clone(); own = false; } }
	public Material material
	{
		get
		{
			if (mats.Length == 0 || mats[0] == null) mats = new[] { new Material((Shader)null) { name = "Default-Material" } };
			if (!own) _ = materials;
			return mats[0];
		}
		set { mats = new[] { value }; own = true; }
	}
	public Material[] materials
	{
		get
		{
			if (!own) { mats = System.Array.ConvertAll(mats, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }); own = true; }
			return (Material[])mats.Clone();
		}
		set { mats = (Material[])value.Clone(); own = true; }
	}
	internal override void Cloned() { own = false; }
}

public class MeshRenderer : Renderer { }
public class SkinnedMeshRenderer : Renderer { }

public class LineRenderer : Renderer
{
	internal List<Vector3> points = new();
	public void SetVertexCount(int n) { while (points.Count < n) points.Add(Vector3.zero); points.RemoveRange(n, points.Count - n); }
	public void SetPosition(int i, Vector3 p) { if (i >= points.Count) SetVertexCount(i + 1); points[i] = p; }
	public void SetWidth(float start, float end) { }
	internal override void Cloned() { base.Cloned(); points = new List<Vector3>(points); }
}

public class TrailRenderer : Renderer
{
	public float time = 5;
}

public class Texture : Object
{
	public int width, height;
}

public class Texture2D : Texture
{
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public class Shader : Object
{
	internal static Dictionary<string, object> globals = new();
	public static int globalMaximumLOD = int.MaxValue;
	public static Shader Find(string name) => new Shader { name = name };
	public static void SetGlobalFloat(string n, float v) => globals[n] = v;
	public static void SetGlobalColor(string n, Color v) => globals[n] = v;
	public static void SetGlobalVector(string n, Vector4 v) => globals[n] = v;
	public static float GetGlobalFloat(string n) => globals.TryGetValue(n, out var v) && v is float f ? f : 0;
	public static Color GetGlobalColor(string n) => globals.TryGetValue(n, out var v) ? v is Color c ? c : v is Vector4 w ? w : default : default;
	public static Vector4 GetGlobalVector(string n) => globals.TryGetValue(n, out var v) ? v is Vector4 w ? w : v is Color c ? c : default : default;
}

public class Material : Object
{
	internal Dictionary<string, object> props = new();
	public Shader shader;
	public Material(Shader shader) { this.shader = shader; }
	public Material(Material m) { name = m.name; shader = m.shader; props = new Dictionary<string, object>(m.props); }
	public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
	public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
	public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
	public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
	T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
	public bool HasProperty(string n) => props.ContainsKey(n) || n == "_Color" || n == "_MainTex";
	public void SetColor(string n, Color c) => props[n] = c;
	public Color GetColor(string n) => Get(n, Color.white);
	public void SetFloat(string n, float f) => props[n] = f;
	public float GetFloat(string n) => Get(n, 0f);
	public void SetVector(string n, Vector4 v) => props[n] = v;
	public Vector4 GetVector(string n) => Get(n, Vector4.zero);
	public void SetTexture(string n, Texture t) => props[n] = t;
	public Texture GetTexture(string n) => Get<Texture>(n, null);
	public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST.offset"] = v;
	public Vector2 GetTextureOffset(string n) => Get(n + "_ST.offset", Vector2.zero);
	public void SetTextureScale(string n, Vector2 v) => props[n + "_ST.scale"] = v;
	public Vector2 GetTextureScale(string n) => Get(n + "_ST.scale", Vector2.one);
}

public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

public class RenderSettings : Object
{
	public static Color ambientLight, fogColor;
	public static bool fog;
	public static float fogDensity, fogStartDistance, fogEndDistance;
	public static FogMode fogMode;
	internal static void Reset()
	{
		ambientLight = new Color(0.2f, 0.2f, 0.2f);
		fogColor = new Color(0.5f, 0.5f, 0.5f);
		fog = false;
		fogDensity = 0.01f;
		fogStartDistance = 0;
		fogEndDistance = 300;
		fogMode = FogMode.ExponentialSquared;
	}
}

public class Light : Behaviour
{
	public Color color = Color.white;
	public float intensity = 1, range = 10;
}

public class ParticleSystem : Component
{
	bool play;
	public int particleCount { get; private set; }
	public float emissionRate = 10, duration = 5, time;
	public Color startColor = Color.white;
	public bool loop = true, playOnAwake = true;
	public bool isPlaying => play;
	ParticleSystem[] All(bool w) => w ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
	public void Play(bool withChildren = true) { foreach (var p in All(withChildren)) { if (!p.play) p.time = 0; p.play = true; } }
	public void Stop(bool withChildren = true) { foreach (var p in All(withChildren)) p.play = false; }
	public void Clear(bool withChildren = true) { foreach (var p in All(withChildren)) p.particleCount = 0; }
	public void Emit(int count) => particleCount += count;
	internal override void Live(bool on)
	{
		if (on && playOnAwake) Play(false);
		else if (!on) { play = false; particleCount = 0; }
	}
	internal override void Tick()
	{
		if (!play) return;
		time += Time.deltaTime;
		if (!loop && time >= duration) play = false;
	}
}

public static class Gizmos
{
	public static Color color = Color.white;
	public static Matrix4x4 matrix = Matrix4x4.identity;
	public static void DrawIcon(Vector3 c, string name) { }
	public static void DrawIcon(Vector3 c, string name, bool allowScaling) { }
	public static void DrawSphere(Vector3 c, float r) { }
	public static void DrawWireSphere(Vector3 c, float r) { Host.GizmoSpheres++; }
	public static void DrawCube(Vector3 c, Vector3 s) { }
	public static void DrawWireCube(Vector3 c, Vector3 s) { }
	public static void DrawLine(Vector3 a, Vector3 b) { Host.GizmoLines++; Host.GizmoLine = a; }
	public static void DrawRay(Vector3 a, Vector3 d) { }
}

public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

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
	public GUIStyle label = new(), box = new(), button = new();
}

public static class GUI
{
	public static GUISkin skin = new();
	public static Color color = Color.white;
	public static void Label(Rect r, string text) { }
	public static void Label(Rect r, string text, GUIStyle s) { }
	public static void Box(Rect r, string text) { }
	public static void Box(Rect r, string text, GUIStyle s) { }
}
