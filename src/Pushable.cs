/*
 * Pushable crate: it registers as Charlie_SC's Pushable while touching layer 9, removes vertical
 * velocity each physics step, and plays its sound while moving.
 */
using UnityEngine;

public class Pushable : MonoBehaviour
{
	public AudioSource sound;
	
	Transform _transform;
	
	internal Rigidbody _rigidbody;
	internal Vector3 oldPos;
	
	Vector3 v3;
	
	void Awake()
	{
		_transform = transform;
		_rigidbody = rigidbody;
	
		oldPos=_transform.position;
	}
	
	void OnCollisionEnter(Collision coll)
	{
		if (coll.gameObject.layer == 9)
			Charlie_SC.instance.Pushable = _transform;
	}
	
	void OnCollisionExit(Collision coll)
	{
		if (coll.gameObject.layer == 9)
			Charlie_SC.instance.Pushable = null;
	}
	
	void FixedUpdate()
	{
		v3 = _rigidbody.velocity;
		v3.y=0;
			
		_rigidbody.velocity = v3;
			
		// The sound starts above 0.0015 squared units of travel per step (about 0.039 units) and
		// stops only when the crate is fully still.
		if ((oldPos - _transform.position).sqrMagnitude > 0.0015f)
		{
			if (!sound.isPlaying)	sound.Play();
		}
		else if ((oldPos - _transform.position).sqrMagnitude <= 0)
		{
			sound.Stop();
		}
			
		oldPos = _transform.position;
	}
}
