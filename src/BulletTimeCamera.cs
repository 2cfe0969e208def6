/*
 * On each enable, plays one of three animation clips at random from its start. Random.Range with
 * int arguments excludes 3, so the index is 0, 1 or 2. It then copies the main camera's background
 * color and far clip plane.
 */
using UnityEngine;

public class BulletTimeCamera : MonoBehaviour {
	
	public Camera localCamera;
	
	private Animation _animation;
	private string chosen;
	
	private string[] anims = new string[] {
		"BulletT1", "BulletT2", "BulletT3"
	};
	
	void Awake() {
		
		_animation = animation;
	}
	
	void OnEnable() {
		
		chosen = anims[Random.Range(0,3)];
		
		_animation[chosen].time = 0.0f;
		_animation.Play(chosen);
		
		if(Camera_SC.instance) {
			localCamera.backgroundColor = Camera_SC.instance.maincamera.backgroundColor;
			localCamera.farClipPlane = Camera_SC.instance.maincamera.farClipPlane;
		}
	}
}
