/*
 * Each LateUpdate, copies Source's enabled flag onto this object's renderer.
 */
using UnityEngine;

public class CopyVisibility : MonoBehaviour {

	public Renderer Source;
	
	private Renderer myself;
	
	void Awake() {
		myself = renderer;
	}
	
	void LateUpdate() {
		
		myself.enabled = Source.enabled;
	}
}
