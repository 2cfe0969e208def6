/*
 * Starts the chosen animation at a random point so copies of an object don't play in sync.
 */
using UnityEngine;

public class RandomAnimStartPoint : MonoBehaviour
{
	[AnimSelector]
	public string Anim = string.Empty;
	
	void Start()
	{
		animation[Anim].normalizedTime = Random.value;
	}
}
