// Stands in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, coroutines, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine;

public sealed class GameObject : Object
{
	internal List<Component> comps = new();
	internal Transform tr;
	internal bool self = true;
	/// <summary>
	/// Any int is stored here, while Unity rejects a layer outside 0 to 31 with an error.
	/// </summary>
	public int layer;
	public GameObject(string name)
	{
		this.name = name;
		tr = new Transform { g = this };
		comps.Add(tr);
		World.objects.Add(this);
	}
	internal GameObject(string name, bool bare) { this.name = name; }
	public Transform transform => tr;
	public bool activeSelf => self;
	public bool activeInHierarchy => self && (tr.p == null || tr.p.gameObject.activeInHierarchy);
	public void SetActive(bool v)
	{
		if (self == v || destroyed) return;
		self = v;
		World.RefreshTree(this);
	}
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type t)
	{
		foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
			foreach (var q in r.types)
				if (q != null && GetComponent(q) == null) AddComponent(q);
		var c = (Component)Activator.CreateInstance(t, true);
		c.g = this;
		comps.Add(c);
		World.Refresh(c);
		return c;
	}
	public T GetComponent<T>()
	{
		foreach (var c in comps) if (c is T t && !c.destroyed) return t;
		return default;
	}
	public Component GetComponent(Type t) => comps.Find(c => t.IsInstanceOfType(c) && !c.destroyed);
	public T[] GetComponents<T>() => comps.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray();
	public T[] GetComponentsInChildren<T>(bool all = false)
	{
		var l = new List<T>();
		Collect(l, all);
		return l.ToArray();
	}
	void Collect<T>(List<T> l, bool all)
	{
		if (!all && !activeInHierarchy) return;
		l.AddRange(GetComponents<T>());
		foreach (var t in tr.children) t.gameObject.Collect(l, all);
	}
	/// <summary>
	/// A message no component answers does nothing in this stub, while Unity's default SendMessage
	/// logs a missing-receiver error.
	/// </summary>
	public void SendMessage(string m, object v = null)
	{
		if (activeInHierarchy)
			foreach (var c in comps.ToArray()) World.Send(c, m, v);
	}
	public static GameObject Find(string path)
	{
		var s = path.Split('/');
		foreach (var g in World.objects.ToArray())
		{
			if (!g.activeInHierarchy || g.name != s[s.Length - 1]) continue;
			var t = g.tr;
			bool ok = true;
			for (int i = s.Length - 2; ok && i >= 0; i--)
				if (s[i] == "") ok = i == 0 && t.p == null;
				else { ok = t.p != null && t.p.name == s[i]; t = t.p; }
			if (ok) return g;
		}
		return null;
	}
	public Camera camera => GetComponent<Camera>();
	public Renderer renderer => GetComponent<Renderer>();
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public Animation animation => GetComponent<Animation>();
	public Light light => GetComponent<Light>();
	public Collider collider => GetComponent<Collider>();
	public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
	public AudioSource audio => GetComponent<AudioSource>();
}

public class Component : Object
{
	internal GameObject g;
	internal bool awoken, live, started;
	internal virtual bool On => true;
	internal virtual void Live(bool on) { }
	internal virtual void Cloned() { }
	internal virtual void Tick() { }
	public GameObject gameObject => g;
	public Transform transform => g.tr;
	public override string name { get => g.name; set => g.name = value; }
	public T GetComponent<T>() => g.GetComponent<T>();
	public T[] GetComponentsInChildren<T>(bool all = false) => g.GetComponentsInChildren<T>(all);
	public void SendMessage(string m, object v = null) => g.SendMessage(m, v);
	public Camera camera => g.camera;
	public Renderer renderer => g.renderer;
	public Rigidbody rigidbody => g.rigidbody;
	public Animation animation => g.animation;
	public Light light => g.light;
	public Collider collider => g.collider;
	public ParticleSystem particleSystem => g.particleSystem;
	public AudioSource audio => g.audio;
}

public class Behaviour : Component
{
	internal bool en = true;
	internal override bool On => en;
	public bool enabled
	{
		get => en;
		set { if (en == value) return; en = value; World.Refresh(this); }
	}
}

public class MonoBehaviour : Behaviour
{
	public Coroutine StartCoroutine(IEnumerator e) => World.Start(this, e);
	public void StopAllCoroutines()
	{
		foreach (var c in World.routines.ToArray()) if (c.owner == this) c.Stop();
	}
}

public class YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
	internal MonoBehaviour owner;
	internal IEnumerator e;
	internal bool done, eof;
	internal int frame;
	internal void Stop() { done = true; World.routines.Remove(this); }
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public enum HideFlags { HideInHierarchy = 1 }

public abstract class PropertyAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
	internal Type[] types;
	public RequireComponent(params Type[] types) { this.types = types; }
}
public sealed class ExecuteInEditMode : Attribute { }
