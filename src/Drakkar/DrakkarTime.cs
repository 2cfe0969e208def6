using UnityEngine;

namespace Drakkar
{
	public static class DrakkarTime
	{
		public static bool Pause;
		
		// GUIs move while the game is paused
		public static float GUIdeltaTime
		{
			get { return Time.unscaledDeltaTime; }
		}
		
		public static float DeltaTime()
		{
			return Pause ? 0f : Time.deltaTime;
		}
	}
}
