// Stands in for the Unity engine: legacy Animation with clips known by name and length.
using System.Collections.Generic;
namespace UnityEngine;

public class AnimationState
{
	public string name;
	public float time, speed = 1, length;
	public bool enabled;
	public float normalizedTime { set => time = value * length; }
	internal void Stop() { enabled = false; time = 0; }
	internal AnimationState Copy() => (AnimationState)MemberwiseClone();
}

public class Animation : Behaviour
{
	List<AnimationState> states = new();
	public AnimationState this[string name] => states.Find(s => s.name == name);
	public void AddClip(string name, float length)
	{
		var s = this[name];
		if (s == null) states.Add(s = new AnimationState { name = name });
		s.length = length;
	}
	public bool isPlaying => states.Exists(s => s.enabled);
	public bool IsPlaying(string name) => this[name]?.enabled == true;
	public bool Play(string name)
	{
		var s = this[name];
		if (s == null) return false;
		foreach (var o in states) if (o != s) o.Stop();
		if (!s.enabled) s.time = 0;
		s.enabled = true;
		return true;
	}
	public bool Play() => states.Count > 0 && Play(states[0].name);
	/// <summary>
	/// In this stub CrossFade plays the clip at once with no blend, unlike Unity, which fades over
	/// the given time.
	/// </summary>
	public void CrossFade(string name, float fade) => Play(name);
	public void Stop() { foreach (var s in states) s.Stop(); }
	public void Stop(string name) => this[name]?.Stop();
	internal override void Cloned() { states = states.ConvertAll(s => s.Copy()); }
	internal override void Tick()
	{
		foreach (var s in states)
		{
			if (!s.enabled) continue;
			s.time += Time.deltaTime * s.speed;
			bool end = s.speed >= 0 ? s.time >= s.length : s.time <= 0;
			if (end) s.Stop();
		}
	}
}
