/*
 * Forwards a message unchanged to Unity's console log.
 */
using UnityEngine;

namespace Drakkar
{
	public static class DDebug
	{
		public static void Log(string s)
		{
			Debug.Log(s);
		}
	}
}
