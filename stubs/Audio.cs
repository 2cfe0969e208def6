// Stands in for the Unity engine: audio sources and clips (play state and time only, no sound).
namespace UnityEngine;

public class AudioClip : Object
{
	public float length { get; private set; }
	public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
}

public class AudioSource : Behaviour
{
	bool playing, paused;
	float shot;
	public AudioClip clip;
	public float volume = 1, pitch = 1, time;
	public bool loop, mute, playOnAwake = true;
	public bool isPlaying => playing || shot > 0;
	public void Play()
	{
		if (clip == null) return;
		if (!paused) time = 0;
		paused = false;
		playing = true;
	}
	public void Stop() { playing = paused = false; time = 0; shot = 0; }
	public void Pause() { if (playing) { playing = false; paused = true; } }
	public void PlayOneShot(AudioClip c, float volumeScale = 1) { if (c != null) shot = Mathf.Max(shot, c.length); }
	internal override void Live(bool on)
	{
		if (!on) Stop();
		else if (playOnAwake) Play();
	}
	internal override void Tick()
	{
		float dt = Time.unscaledDeltaTime * pitch;
		shot -= dt;
		if (clip == null) playing = false;
		if (!playing) return;
		time += dt;
		if (time < clip.length) return;
		if (loop && clip.length > 0) time %= clip.length;
		else { playing = false; time = 0; }
	}
}

public class AudioListener : Behaviour
{
	public static float volume = 1;
	public static bool pause;
}
