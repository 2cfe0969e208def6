/*
 * A serializable group of sounds for key setting and GUI buttons.
 */
using Drakkar;

[System.Serializable]
public class GameSoundSet
{
	public SoundFX KeySetSound;
	public SoundFX GUIButton;
	public SoundFX GUIBack;
}
