// Stands in for the Unity engine: Object, and the scene that sends the messages and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
namespace UnityEngine;

public class Object
{
	internal bool destroyed, keep;
	string n = "";
	public virtual string name { get => n; set => n = value; }
	public HideFlags hideFlags;
	internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
	public static implicit operator bool(Object o) => Alive(o);
	public static bool operator ==(Object a, Object b)
	{
		if ((object)a == null) return !Alive(b);
		if ((object)b == null) return !Alive(a);
		return ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) => !(a == b);
	internal Object Copy() => (Object)MemberwiseClone();
	public static Object Instantiate(Object o) => World.Clone(o);
	public static void Destroy(Object o) { if (Alive(o) && !World.doomed.Contains(o)) World.doomed.Add(o); }
	public static void DontDestroyOnLoad(Object o)
	{
		if (o is Component c) o = c.gameObject;
		// A child marks its root as kept here, while Unity only warns and keeps nothing for an
		// object that is not a root.
		if (o is GameObject g) g.transform.root.gameObject.keep = true;
	}
	public static T FindObjectOfType<T>() where T : Object
	{
		var a = FindObjectsOfType<T>();
		return a.Length > 0 ? a[0] : null;
	}
	public static T[] FindObjectsOfType<T>() where T : Object
	{
		var l = new List<T>();
		foreach (var g in World.objects.ToArray())
			if (!g.destroyed && g.activeInHierarchy)
			{
				if (g is T t) l.Add(t);
				foreach (var c in g.comps) if (c is T x && !c.destroyed) l.Add(x);
			}
		return l.ToArray();
	}
}

static class World
{
	internal static List<GameObject> objects = new();
	internal static List<Object> doomed = new();
	internal static List<Coroutine> routines = new();
	internal static List<(int i, string n, Action b)> levels = new();
	internal static object pending;
	internal static int frame, suspend;
	static readonly Dictionary<(Type, string), MethodInfo> cache = new();

	internal static MethodInfo Find(Type t, string m)
	{
		if (cache.TryGetValue((t, m), out var mi)) return mi;
		for (Type k = t; mi == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
			foreach (var x in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (x.Name == m && !x.IsAbstract && !x.ContainsGenericParameters && x.GetParameters().Length <= 1 && (mi == null || x.GetParameters().Length == 1)) mi = x;
		return cache[(t, m)] = mi;
	}

	internal static void Send(Component c, string m, object arg = null)
	{
		if (!(c is MonoBehaviour mb) || c.destroyed) return;
		var mi = Find(c.GetType(), m);
		if (mi == null) return;
		var ps = mi.GetParameters();
		object[] a = null;
		if (ps.Length == 1)
		{
			Type pt = ps[0].ParameterType;
			a = new[] { pt.IsInstanceOfType(arg) ? arg : pt.IsValueType ? Activator.CreateInstance(pt) : null };
		}
		object r;
		try { r = mi.Invoke(c, a); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		if (r is IEnumerator en) mb.StartCoroutine(en);
	}

	internal static void Refresh(Component c)
	{
		if (c.destroyed) return;
		var g = c.gameObject;
		if (!c.awoken)
		{
			if (suspend > 0 || !g.activeInHierarchy) return;
			c.awoken = true;
			Send(c, "Awake");
			if (c.destroyed) return;
		}
		bool act = g.activeInHierarchy, want = act && c.On;
		if (!act && c is MonoBehaviour m) m.StopAllCoroutines();
		if (want == c.live) return;
		c.live = want;
		c.Live(want);
		Send(c, want ? "OnEnable" : "OnDisable");
	}

	internal static void RefreshTree(GameObject g)
	{
		foreach (var c in g.comps.ToArray()) Refresh(c);
		foreach (var t in g.transform.children.ToArray()) RefreshTree(t.gameObject);
	}

	internal static void WakeAll()
	{
		foreach (var g in objects.ToArray())
			foreach (var c in g.comps.ToArray()) Refresh(c);
	}

	internal static void Kill(Object o)
	{
		if (!Object.Alive(o)) return;
		if (o is GameObject g)
		{
			foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
			foreach (var c in g.comps.ToArray()) KillComp(c);
			g.destroyed = true;
			objects.Remove(g);
			g.transform.p?.children.Remove(g.transform);
		}
		else if (o is Transform t) Kill(t.gameObject);
		else if (o is Component c) { KillComp(c); c.gameObject.comps.Remove(c); }
		else o.destroyed = true;
	}

	static void KillComp(Component c)
	{
		if (c.live) { c.live = false; c.Live(false); Send(c, "OnDisable"); }
		if (c is MonoBehaviour m) m.StopAllCoroutines();
		if (c.awoken) Send(c, "OnDestroy");
		c.destroyed = true;
	}

	internal static Object Clone(Object o)
	{
		if (!Object.Alive(o)) throw new ArgumentException("The Object you want to instantiate is null.");
		var src = o is Component c ? c.gameObject : o as GameObject;
		if (src == null)
		{
			var k = o.Copy();
			k.name = o.name + "(Clone)";
			return k;
		}
		var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		var g = CopyGO(src, null, map);
		foreach (var kv in new List<KeyValuePair<object, object>>(map))
			if (kv.Key is Component && kv.Key.GetType().Assembly != typeof(Object).Assembly) CopyFields(kv.Key, kv.Value, map);
		g.name = src.name + "(Clone)";
		g.transform.lp = src.transform.position;
		g.transform.lr = src.transform.rotation;
		if (suspend == 0) RefreshTree(g);
		return (Object)map[o];
	}

	static GameObject CopyGO(GameObject s, Transform parent, Dictionary<object, object> map)
	{
		var g = new GameObject(s.name, false) { layer = s.layer, self = s.self, hideFlags = s.hideFlags };
		map[s] = g;
		foreach (var c in s.comps)
		{
			if (c.destroyed) continue;
			Component k;
			if (c.GetType().Assembly == typeof(Object).Assembly) { k = (Component)c.Copy(); k.Cloned(); }
			else
			{
				k = (Component)Activator.CreateInstance(c.GetType(), true);
				((Behaviour)k).en = ((Behaviour)c).en;
				k.hideFlags = c.hideFlags;
			}
			k.g = g;
			k.awoken = k.live = k.started = k.destroyed = false;
			g.comps.Add(k);
			map[c] = k;
			if (k is Transform t) { g.tr = t; t.children = new List<Transform>(); t.p = parent; parent?.children.Add(t); }
		}
		objects.Add(g);
		foreach (var t in s.transform.children) CopyGO(t.gameObject, g.tr, map);
		return g;
	}

	static void CopyFields(object s, object d, Dictionary<object, object> map)
	{
		for (Type t = s.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && f.IsPublic)
				{
					object v = f.GetValue(s), c = CopyValue(v, map);
					if (c != null || v == null) f.SetValue(d, c);
				}
	}

	// Unity's rule: objects of the copied hierarchy are remapped, arrays, lists and [Serializable] classes copied,
	// other references are not serialized (the copy keeps its own initial value).
	static object CopyValue(object v, Dictionary<object, object> map)
	{
		if (v == null) return null;
		if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
		Type t = v.GetType();
		if (t.IsValueType || v is string) return v;
		if (v is Array a)
		{
			var b = (Array)a.Clone();
			if (a.Rank == 1) for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
			return b;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
		{
			var l = (IList)Activator.CreateInstance(t);
			foreach (var x in (IList)v) l.Add(CopyValue(x, map));
			return l;
		}
		if (!t.IsDefined(typeof(SerializableAttribute), false) || v is Delegate) return null;
		if (map.TryGetValue(v, out var done)) return done;
		var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		map[v] = n;
		CopyFields(v, n, map);
		return n;
	}

	static List<MonoBehaviour> Monos()
	{
		var l = new List<MonoBehaviour>();
		foreach (var g in objects.ToArray())
			if (g.activeInHierarchy)
				foreach (var c in g.comps) if (c is MonoBehaviour m) l.Add(m);
		return l;
	}

	static void Phase(string m)
	{
		foreach (var c in Monos()) if (c.live && c.started) Send(c, m);
	}

	internal static void Frame(float dt)
	{
		frame++;
		Time.frameCount = frame;
		Time.unscaledDeltaTime = dt;
		Time.deltaTime = dt * Time.timeScale;
		Time.t += Time.deltaTime;
		Time.rt += dt;
		foreach (var c in Monos())
			if (c.live && !c.started) { c.started = true; Send(c, "Start"); }
		// FixedUpdate runs once per frame here, with the frame's scaled delta, while Unity runs it
		// zero or more times on a fixed step.
		if (Time.deltaTime > 0)
		{
			Phase("FixedUpdate");
			Physics.Step(Time.deltaTime);
		}
		Phase("Update");
		Resume(false);
		foreach (var g in objects.ToArray())
			foreach (var c in g.comps.ToArray()) if (c.live) c.Tick();
		Phase("LateUpdate");
		Phase("OnGUI");
		Resume(true);
		Input.EndFrame();
		while (doomed.Count > 0)
		{
			var o = doomed[0];
			doomed.RemoveAt(0);
			Kill(o);
		}
		if (pending != null) Load(pending);
	}

	internal static void Load(object level)
	{
		pending = null;
		foreach (var g in objects.ToArray()) if (g.transform.p == null && !g.keep) Kill(g);
		var e = levels.Find(l => level is int i ? l.i == i : l.n == (string)level);
		if (e.b == null)
		{
			Debug.Log("Level '" + level + "' couldn't be loaded: no builder registered");
			// An unregistered level still changes loadedLevel and loadedLevelName here, while
			// Unity reports an error and leaves them as they were.
			Application.loadedLevel = level is int li ? li : -1;
			Application.loadedLevelName = level as string ?? "";
			return;
		}
		Application.loadedLevel = e.i;
		Application.loadedLevelName = e.n;
		suspend++;
		try { e.b(); }
		finally { suspend--; }
		WakeAll();
	}

	internal static Coroutine Start(MonoBehaviour m, IEnumerator e)
	{
		// An inactive owner gets null here without a word, while Unity also logs an error.
		if (e == null || !m.gameObject.activeInHierarchy) return null;
		var c = new Coroutine { owner = m, e = e };
		routines.Add(c);
		Step(c);
		return c;
	}

	static void Step(Coroutine c)
	{
		bool more;
		try { more = c.e.MoveNext(); }
		catch { c.Stop(); throw; }
		if (c.done) return;
		if (!more)
		{
			c.Stop();
			return;
		}
		c.frame = frame;
		c.eof = c.e.Current is WaitForEndOfFrame;
	}

	static void Resume(bool end)
	{
		foreach (var c in routines.ToArray())
		{
			if (c.done) continue;
			if (end ? c.eof : !c.eof && c.frame < frame) Step(c);
		}
	}

	internal static void Reset()
	{
		foreach (var g in objects)
		{
			g.destroyed = true;
			foreach (var c in g.comps) c.destroyed = true;
		}
		objects.Clear();
		doomed.Clear();
		routines.Clear();
		levels.Clear();
		pending = null;
		frame = suspend = 0;
	}
}
