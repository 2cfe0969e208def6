/*
 * Plays a timed dissolve each time the object is enabled. It resets the material and rigidbody,
 * then uses Tweener delayed calls to start particles, run a spread fade followed by a balance
 * fade, and finally deactivate the object. Objects in Colliders sit on the Dynamics layer at first
 * and move to DynamicToStatic once the spread fade ends. The eye renderers share the body's
 * material instance so they fade with it.
 */
using UnityEngine;
using Drakkar;

public class Dissolver : MonoBehaviour {
	
	public float TimeToFade = 1.0f;
	public float FadeLength = 1.5f;
	public ParticleSystem particle;
	public Renderer meshRenderer;
	public Renderer LeftEye;
	public Renderer RightEye;
	public ShadowBlob Shadow;
	public GameObject[] Colliders;
	
	private Material _material;
	private GameObject _gameObject;
	
	private int DynLayer;
	private int DynToStaticLayer;
	
	private Rigidbody _rigidbody;
	
	void Awake() {
		
		_gameObject = gameObject;
		_rigidbody = rigidbody;
		_material = meshRenderer.material;
		if(LeftEye && RightEye) {
			LeftEye.sharedMaterial = _material;
			RightEye.sharedMaterial = _material;
		}
		
		DynLayer = LayerMask.NameToLayer("Dynamics");
		DynToStaticLayer = LayerMask.NameToLayer("DynamicToStatic");
	}
	
	void OnEnable() {
		
		_material.SetFloat("_Balance", 0f);
		_material.SetFloat("_Spread", 0f);
		_rigidbody.isKinematic = false;
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.angularVelocity = Vector3.zero;
		_rigidbody.useGravity = true;
		
		particle.Stop();
		particle.Clear();
		
		// With the default values, particles start at 0.6 s and the 0.3 s spread fade at 1.0 s.
		// The balance fade follows for FadeLength, and deactivation comes at 3.0 s (1.0 + 1.5 +
		// 0.5).
		Tweener.DelayCall(this, (t) => { particle.Play(); }, TimeToFade - 0.4f);
		Tweener.DelayCall(this, (t) => { Tweener.LerpCall(this, FadeSpread, (x) => { TurnColliders(DynToStaticLayer); Tweener.LerpCall(this, FadeBalance, null, FadeLength, null); }, 0.3f, null); }, TimeToFade);
		Tweener.DelayCall(this, (t) => { _gameObject.SetActive(false); }, (TimeToFade + FadeLength) + 0.5f);
		
		Shadow.ColorOffset = 0f;
		TurnColliders(DynLayer);
	}
	
	void OnDisable() {
		StopAllCoroutines();
	}
	
	void FadeSpread(float t) {
		Shadow.ColorOffset = t * 1.5f;
		
		_material.SetFloat("_Spread", t * 0.2f);
	}

	void FadeBalance(float t) {
		
		_material.SetFloat("_Balance", t);
	}
	
	void TurnColliders(int layer) {
		
		foreach(GameObject g in Colliders) {
			if(g) g.layer = layer;	
		}
	}
}
