/*
 * Spawns a refill effect at this object's position whenever its trigger is entered.
 */
using UnityEngine;
using Drakkar;

public class Refill : DrakkarTrigger
{
	[Spawnable]
	public GameObject RefillFx;
	
	Transform _transform;
	
	void Start()
	{
		_transform = transform;
	}
	
	public override void TriggerEnter (Collider Coll)
	{
		D_MainSpawner.spawn(RefillFx,_transform);
	}
}
