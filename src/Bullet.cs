/*
 * Moves a projectile each physics step along its forward axis at Speed and steers it toward Target
 * if one is set. It explodes when its lifetime reaches MaxTime, when the homing Target becomes
 * inactive, or when its trigger touches an object on one of the listed layers other than Wielder.
 * Explode spawns the Explosion prefab through sub-spawner 0 and deactivates the bullet, so
 * OnEnable has to reset state for reuse.
 */
using UnityEngine;
using Drakkar;

public class Bullet : MonoBehaviour {
	
	public float Speed;
	public float MaxTime = 1.5f;
	public GameObject Wielder;
	public Transform Target;
	
	internal GameObject target;
	
	[SubSpawnable(0)]
	public GameObject Explosion;
	
	private Transform _transform;
	private Rigidbody _rigidbody;
	private GameObject _gameObject;
	private TrailRenderer _trail;
	
	private GameObject go;
	
	private float TrailTime;
	private float life;
	
	// Use this for initialization
	void Awake () {
		_gameObject = gameObject;
		_rigidbody = rigidbody;
		_transform = transform;
		_trail = GetComponent<TrailRenderer>();
		
		if(_trail) {
			// Keeps the authored trail duration so OnEnable can restore it after OnDisable sets it
			// to zero.
			TrailTime = _trail.time;
		}
	}
	
	void OnEnable() {
		life = 0f;
		
		if(_trail) {
			_trail.time = TrailTime;
		}
	}
	
	void OnDisable() {
	
		if(_trail) {
			// A zero trail time removes the trail, so a reused bullet does not keep its old
			// streak.
			_trail.time = 0f;
		}
	}
	
	void FixedUpdate () {
	
		if(Target) {
			_transform.LookAt(Target, Vector3.up);
			
			if(!Target.gameObject.activeInHierarchy) {
				Explode();
			}
		}
		
		_rigidbody.velocity = _transform.forward * Speed;
		life += Time.fixedDeltaTime;
		
		if(life >= MaxTime) {
			 Explode();
		}
	}
	
	void OnTriggerEnter(Collider coll) {
		
		go = coll.gameObject;
		if(Wielder != null && go == Wielder) {
			return;	
		}
		
		switch(go.layer) {
		case 8://Dynamic
		case 9://Scene
		case 10://Floor
		case 11://Bandit
		case 15://Chronogear
		case 18:
		case 19:
		case 26://Decal	
			Explode();
			break;
		}
	}

	public void Explode()
	{
		D_MainSpawner.SubSpawner[0].Spawn(Explosion, _transform);
		
		_gameObject.SetActive(false);
	}
}
