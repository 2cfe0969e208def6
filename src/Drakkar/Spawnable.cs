using UnityEngine;

namespace Drakkar
{
	// Marks a prefab field for the main pool
	public class Spawnable : PropertyAttribute
	{
	}
}
