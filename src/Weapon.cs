/*
 * A melee weapon that shows or hides its own object. When armed, it spawns its Impact prefab
 * parented to the blade and keeps that object so disarming can deactivate it.
 */
using UnityEngine;
using Drakkar;

/// <summary>
/// A melee weapon in Charlie's hand.
/// </summary>
public class Weapon : MonoBehaviour
{
	public static int floorLayer = 1 << LayerMask.NameToLayer("Floor");
	public static int dynamicsLayer = 1 << LayerMask.NameToLayer("Dynamics");
	public static int destroyableLayer = 1 << LayerMask.NameToLayer("Destroyable");
	public static int pushableLayer = 1 << LayerMask.NameToLayer("Pushable");
	
	[Spawnable]
	public GameObject Impact;
	public float Speed = 1;
	
	internal GameObject _gameObject;
	internal bool Active;
	
	GameObject armed;
	
	void Awake()
	{
		_gameObject = gameObject;
	}
	
	public void Show(bool on)
	{
		Active = on;
		_gameObject.SetActive(on);
	}
	
	// Armed: its Impact rides on the blade
	public void TurnOnOff(bool on)
	{
		// Any earlier Impact is deactivated first, so arming twice leaves only one active.
		if(armed) armed.SetActive(false);
		armed = null;
		if(!on) return;
		D_MainSpawner.spawnAndParent(Impact, transform);
		armed = D_MainSpawner.instance.tr.gameObject;
	}
}
