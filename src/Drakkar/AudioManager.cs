using System.Collections.Generic;
using UnityEngine;

namespace Drakkar
{
	// One AudioSource a channel: those the object has, then new ones
	public class AudioManager
	{
		// Sources a manager grows to for one-shots; past it, all busy, the last one is cut short
		const int MAX_SOURCES = 8;
		static float[] typeVolume = { 1f, 1f, 1f };
		static List<AudioManager> all = new List<AudioManager>();
		
		GameObject go;
		List<AudioSource> src;
		List<SoundFX> fx = new List<SoundFX>();
		
		public AudioManager(GameObject go, int channels = 1)
		{
			this.go = go;
			src = new List<AudioSource>(go.GetComponents<AudioSource>());
			while(src.Count < channels) src.Add(go.AddComponent<AudioSource>());
			while(fx.Count < src.Count) fx.Add(null);
			all.Add(this);
		}
		
		public void PlaySound(SoundFX s, int ch = 0)
		{
			PlaySound(s, 0f, ch);
		}
		
		public void PlaySound(SoundFX s, float time, int ch)
		{
			if(!s) return;
			AudioSource a = src[ch];
			fx[ch] = s;
			a.clip = s.Clip;
			a.volume = s.Volume * typeVolume[(int)s.Type];
			a.Play();
			a.time = time;
		}
		
		// One-shot on a free source
		public void AddSound(SoundFX s)
		{
			int i = src.FindIndex((a) => !a.isPlaying);
			if(i < 0 && src.Count >= MAX_SOURCES) i = src.Count - 1;
			if(i < 0)
			{
				i = src.Count;
				src.Add(go.AddComponent<AudioSource>());
				fx.Add(null);
			}
			PlaySound(s, i);
		}
		
		public void PlayRandomSound(SoundFX[] s, int ch)
		{
			PlaySound(s[Random.Range(0, s.Length)], ch);
		}
		
		// ch kept for the callers: a one-shot takes any free source
		public void AddRandomSound(SoundFX[] s, int ch = 0)
		{
			AddSound(s[Random.Range(0, s.Length)]);
		}
		
		public void SetVolume(int ch, float v)
		{
			src[ch].volume = v;
		}
		
		public void StopSound(int ch)
		{
			src[ch].Stop();
		}
		
		public float GetChannelTime(int ch)
		{
			return src[ch].time;
		}
		
		public static void SetTypeVolume(SoundFX.TYPE t, float v)
		{
			typeVolume[(int)t] = v;
			all.RemoveAll((m) => !m.go);
			foreach(AudioManager m in all)
			{
				for(int i = 0; i < m.src.Count; i++)
				{
					SoundFX s = m.fx[i];
					if(s && s.Type == t && m.src[i].isPlaying) m.src[i].volume = s.Volume * v;
				}
			}
		}
	}
}
