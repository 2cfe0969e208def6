/*
 * Static front end to an AudioManager created on this object, and every call goes through the
 * last-awoken instance. Channel 0 plays either the main (or alternate) music or the combat tracks.
 * Switching to combat or stopping stores the music position, so PlayMusic resumes from it.
 * EndCombat plays the end track and restarts the music with a fade-in one second before that track
 * ends.
 */
using UnityEngine;

using Drakkar;

public class MusicManager : MonoBehaviour
{
	public static MusicManager instance;
	public SoundFX Music;
	public SoundFX AlternateMusic;
	public SoundFX Combat;
	public SoundFX CombatEnd;
	
	public bool UseAlternate;
	
	internal AudioManager Audio;
	internal bool mainMusicOn;
	
	float musicTime;
	
	void Awake()
	{
		instance=this;
		Audio = new AudioManager(gameObject, 1);
	}
	
	public static void SetMusicVolume(float vol)
	{
		// Volume is the selected track's own volume scaled by vol, so 0.5 on a track at 0.8 gives
		// 0.4.
		instance.Audio.SetVolume(0, (instance.UseAlternate? instance.AlternateMusic.Volume: instance.Music.Volume) * vol);
	}
	
	public static void PlayMusic()
	{
		instance.mainMusicOn=true;
		instance.Audio.PlaySound(instance.UseAlternate?instance.AlternateMusic:instance.Music, instance.musicTime, 0);
	}
	
	public static void PlayCombat()
	{
		instance.mainMusicOn=false;
		instance.musicTime=instance.Audio.GetChannelTime(0);
		instance.Audio.PlaySound(instance.Combat, 0, 0);
	}
	
	public static void StopMusic()
	{
		instance.mainMusicOn=false;
		instance.musicTime=instance.Audio.GetChannelTime(0);
		instance.Audio.StopSound(0);
	}
	
	public static void FadeMusic()
	{
		Tweener.LerpCall(instance, instance.FadeOutMusic, delegate (float t) {
			instance.mainMusicOn=false;
		}, .8f, null);
	}
	
	public static void EndCombat()
	{
		instance.mainMusicOn=true;
		instance.Audio.PlaySound(instance.CombatEnd, 0);
		Tweener.DelayCall(instance, instance.restartMusic, instance.CombatEnd.Clip.length - 1.0f);
	}
	
	void restartMusic(float t)
	{
		PlayMusic();
		Tweener.LerpCall(this, FadeInMusic, null, .6f, null);
	}
	
	void FadeInMusic(float t)
	{
		SetMusicVolume(t);
	}
	
	void FadeOutMusic(float t)
	{
		SetMusicVolume(1-t);
	}

}
