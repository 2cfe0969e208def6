/*
 * Holds the settings for a destructible object: damage properties, hit and destroy effects,
 * spawned bonus objects and a controller to trigger on break. It stays hidden once destroyed, even
 * if re-enabled.
 */
using UnityEngine;
using Drakkar;

public class Breakable_SC : State_Controller {
	
	public string SequencerFX = "Rumble";
	
	public PuppetProperties Properties;
	
	public Transform FxSpot;
	
	[System.Serializable]
	public class SpawnArray
	{
		[Spawnable]
		public GameObject spawnable;
	}
	
	public SpawnArray[] BonusObject;
	
	[Spawnable]
	public GameObject HitFX;
	
	[Spawnable]
	public GameObject DestroyFX;
	public Transform RumbleTarget;
	
	public State_Controller ActivateOnBreak;
	
	internal bool destroyed = false;
	
	/// <summary>
	/// -10 marks no white flash pending.
	/// </summary>
	internal float whiteFlashTime = -10.0f;
	
	void OnEnable()
	{
		// Keeps a destroyed object hidden if something re-enables it.
		if(destroyed) _gameObject.SetActive(false);
	}
	
	void OnDrawGizmos()
	{
		if(Gizmo && ActivateOnBreak)
		{				
			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position,ActivateOnBreak.transform.position);
			Gizmos.DrawSphere(ActivateOnBreak.transform.position,0.3f);
		}
	}
}
