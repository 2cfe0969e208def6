// Stands in for the Unity engine: audio sources and clips (play state and time only, no sound).
namespace UnityEngine;

public class AudioClip : Object
{
	public float length { get; private set; }
	public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
}

public class AudioSource : Behaviour
{
	bool playing;
	public AudioClip clip;
	public float volume = 1, time;
	public bool isPlaying => playing;
	public void Play()
	{
		if (clip == null) return;
		time = 0;
		playing = true;
	}
	public void Stop() { playing = false; time = 0; }
	internal override void Live(bool on)
	{
		if (!on) Stop();
		else Play();
	}
	internal override void Tick()
	{
		float dt = Time.unscaledDeltaTime;
		if (clip == null) playing = false;
		if (!playing) return;
		time += dt;
		if (time < clip.length) return;
		playing = false;
		time = 0;
	}
}
