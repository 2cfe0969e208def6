/*
 * Carries a single enable flag for a sprite's tracker.
 */
namespace Drakkar
{
	public class SpriteTracker
	{
		public bool Enable;
	}
}
