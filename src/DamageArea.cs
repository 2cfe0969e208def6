/*
 * Damages every State_Controller that stays inside the trigger on each physics step, naming the
 * victim as its own sender. It sends stop_fire when that controller leaves.
 */
using UnityEngine;
using Drakkar;

public class DamageArea : MonoBehaviour {
	
	public Damage damage;
	
	private BoxCollider coll;
	private GameObject _gameObject;
	internal Transform _transform;

	void Awake () {
		_transform = transform;
	}
	
	void OnTriggerStay(Collider coll) {
		
		State_Controller sc = coll.GetComponent<State_Controller>();
		// The null transform leaves Params.O1 empty for this hit.
		if(sc) damage.SendHit(sc, sc, null);
	}
	
	void OnTriggerExit(Collider coll) {
		
		State_Controller sc = coll.GetComponent<State_Controller>();
		if(sc) sc.Get_Msg("stop_fire", sc);
	}
}
