using UnityEngine;

namespace Drakkar
{
	// A sound asset: clip, volume and the type whose volume scales it
	public class SoundFX : UnityEngine.Object
	{
		public enum TYPE
		{
			TVFX,
			VFX,
			BGM
		}
		
		public AudioClip Clip;
		public float Volume = 1f;
		public TYPE Type;
	}
}
