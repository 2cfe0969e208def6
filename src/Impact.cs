/*
 * Short-lived damage trigger: each enable after the first turns the collider on for LifeTime
 * seconds, may play a named Sequencer sequence, and sends damage to any State_Controller it
 * touches.
 */
using UnityEngine;
using Drakkar;

public class Impact : MonoBehaviour
{
	public float LifeTime = 0.05f;
	public bool Gizmo=true;
	
	public Damage damage;
	
	public string CallSequencer;
	
	bool firstboot;
	
	public bool HarmPlayer;	// quando il player può subire danni
	
	GameObject lastGameObjectHit;
	State_Controller hit_sc;
	State_Controller temp_sc;
	
	Transform _transform;
	Collider _collider;
	
	int playerLayer;
	
	void OnDrawGizmos()
	{
		if (Gizmo)
		{	
			Gizmos.color = new Color(1,0,0,.5f);
			Gizmos.DrawSphere(this.transform.position, GetComponent<SphereCollider>().radius);
		}
	}
	
	void Awake()
	{
		_transform = transform;
		_collider = collider;
		
		playerLayer = LayerMask.NameToLayer("Player");
	}
	
	void OnTriggerEnter(Collider c)
	{
		lastGameObjectHit = c.gameObject;
		
		// Hits on the Player layer are ignored unless HarmPlayer is set.
		if (lastGameObjectHit.layer == playerLayer && HarmPlayer == false) return;
		
		temp_sc=lastGameObjectHit.GetComponent<State_Controller>();
		       
		if(temp_sc)
		{
		    // Params.O3 points at this impact only while SendHit runs, then it is cleared.
		    temp_sc.Params.O3=this;	// mette per sicurezza il riferimento all'ultimo colpo ricevuto da ogni nemico
		    this.damage.SendHit(temp_sc, null, _transform);
		    temp_sc.Params.O3=null;
		}
	}
	
	void OnEnable()
	{
		// The first OnEnable only sets the flag, so the collider is armed only on later enables.
		if (firstboot==false)
		{
			firstboot=true;
			return;
		}
		
		collider.enabled = true;
			
		Tweener.DelayCall(this, delegate (float t) {
			_collider.enabled=false;
		},LifeTime);
		
		if (CallSequencer!=string.Empty)
			Sequencer.Sequences[CallSequencer].Play();
	}
}
