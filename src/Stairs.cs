using UnityEngine;

public class Stairs : MonoBehaviour
{
	/// <summary>
	/// Parameterless trigger callbacks react to any collider entering or leaving, not only the
	/// player.
	/// </summary>
	void OnTriggerEnter()
	{		
		Charlie_SC.instance.OnStairs = true;
	}
	
	void OnTriggerExit()
	{		
		Charlie_SC.instance.OnStairs = false;
	}
}
