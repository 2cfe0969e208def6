using UnityEngine;

namespace Drakkar
{
	// Marks a prefab field for sub pool n
	public class SubSpawnable : PropertyAttribute
	{
		public SubSpawnable(int n)
		{
		}
	}
}
