/*
 * Holds the Transform that places a sprite, plus its tracker.
 */
using UnityEngine;

namespace Drakkar
{
	public class SpriteDriver
	{
		public Transform Driver;
		public SpriteTracker Tracker = new SpriteTracker();
	}
}
