/*
 * Plays one random sound from Sfx each time the object is re-enabled, skipping the first enable.
 */
using UnityEngine;
using Drakkar;

public class SoundFXPlay : MonoBehaviour
{
	public SoundFX[] Sfx;
	
	AudioManager Audio;
	bool firstBoot;
	
	void Awake()
	{
		Audio = new AudioManager(gameObject);
	}
	
	void OnEnable()
	{
		// The first enable happens at load, so no sound plays until a later re-enable.
		if(!firstBoot)
		{
			firstBoot = true;
			return;
		}
		
		if(Sfx != null && Sfx.Length > 0)
		{
			Audio.AddRandomSound(Sfx);
		}
	}
}
