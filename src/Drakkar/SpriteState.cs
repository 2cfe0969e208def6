/*
 * Holds a sprite's starting position, read from its layout line.
 */
using UnityEngine;

namespace Drakkar
{
	public class SpriteState
	{
		public Vector3 Position;
	}
}
