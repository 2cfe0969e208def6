/*
 * Charlie's sound banks, one array per kind of event; Levels.Charlie gives each one sound.
 */
using Drakkar;

[System.Serializable]
public class CharlieSoundSet
{
	public SoundFX[] Steps;
	public SoundFX[] Jumps;
	public SoundFX[] AttacksSmall;
	public SoundFX[] AttacksMed;
	public SoundFX[] AttacksBig;
	public SoundFX[] Hits;
	public SoundFX[] Deaths;
	public SoundFX[] Falls;
}
