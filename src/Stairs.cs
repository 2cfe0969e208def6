using UnityEngine;

public class Stairs : MonoBehaviour
{
	/// <summary>
	/// Only the player's own collider sets or clears the stairs flag.
	/// </summary>
	void OnTriggerEnter(Collider c)
	{		
		if(c.gameObject == Charlie_SC.instance._gameObject) Charlie_SC.instance.OnStairs = true;
	}
	
	void OnTriggerExit(Collider c)
	{		
		if(c.gameObject == Charlie_SC.instance._gameObject) Charlie_SC.instance.OnStairs = false;
	}
}
