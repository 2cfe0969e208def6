// Stands in for the Unity engine: legacy Animation with clips known by name and length.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine;

public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

public class AnimationState
{
	public string name;
	public float time, speed = 1, length, weight;
	public bool enabled;
	public int layer;
	public WrapMode wrapMode;
	public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
	internal void Stop() { enabled = false; time = 0; weight = 0; }
	internal AnimationState Copy() => (AnimationState)MemberwiseClone();
}

public class Animation : Behaviour, IEnumerable
{
	List<AnimationState> states = new();
	WrapMode wm;
	public WrapMode wrapMode { get => wm; set { wm = value; foreach (var s in states) s.wrapMode = value; } }
	public AnimationState this[string name] => states.Find(s => s.name == name);
	public void AddClip(string name, float length)
	{
		var s = this[name];
		if (s == null) states.Add(s = new AnimationState { name = name, wrapMode = wm });
		s.length = length;
	}
	public void RemoveClip(string name) => states.RemoveAll(s => s.name == name);
	public int GetClipCount() => states.Count;
	public bool isPlaying => states.Exists(s => s.enabled);
	public bool IsPlaying(string name) => this[name]?.enabled == true;
	public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
	{
		var s = this[name];
		if (s == null) return false;
		foreach (var o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.Stop();
		if (!s.enabled) s.time = 0;
		s.enabled = true;
		s.weight = 1;
		return true;
	}
	public bool Play(PlayMode mode = PlayMode.StopSameLayer) => states.Count > 0 && Play(states[0].name, mode);
	public void CrossFade(string name, float fade = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(name, mode);
	public AnimationState CrossFadeQueued(string name, float fade = 0.3f, QueueMode q = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) => Play(name, mode) ? this[name] : null;
	public AnimationState PlayQueued(string name, QueueMode q = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) => CrossFadeQueued(name, 0, q, mode);
	public void Blend(string name, float target = 1, float fade = 0.3f)
	{
		var s = this[name];
		if (s == null) return;
		s.enabled = true;
		s.weight = target;
	}
	public void Stop() { foreach (var s in states) s.Stop(); }
	public void Stop(string name) => this[name]?.Stop();
	public void Rewind() { foreach (var s in states) s.time = 0; }
	public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0; }
	public void Sample() { }
	public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
	internal override void Cloned() { states = states.ConvertAll(s => s.Copy()); }
	internal override void Tick()
	{
		foreach (var s in states)
		{
			if (!s.enabled) continue;
			s.time += Time.deltaTime * s.speed;
			bool end = s.speed >= 0 ? s.time >= s.length : s.time <= 0;
			if (s.wrapMode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0, s.length);
			else if (end && (s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default)) s.Stop();
		}
	}
}
