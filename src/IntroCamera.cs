/*
 * Swaps from the main camera to its own camera, copying its background and far clip, plays the
 * chosen animation from the start, and pauses gameplay until Hide restores everything 2.5 seconds
 * later.
 */
using UnityEngine;
using Drakkar;

public class IntroCamera : MonoBehaviour
{
	public Camera cam;
	
	[AnimSelector]
	public string anim;
	
	Animation _animation;
	
	void Awake()
	{
		_animation = animation;
		cam.enabled=false;
	}
	
	public void Show()
	{
		cam.backgroundColor=Camera_SC.instance.maincamera.backgroundColor;
		cam.farClipPlane=Camera_SC.instance.maincamera.farClipPlane;
		
		Game_SC.GameplayOn=false;
		Camera_SC.instance.maincamera.enabled=false;
		cam.enabled=true;
		
		_animation.Stop();
		_animation[anim].time=0;
		_animation.Play(anim);
		
		Tweener.DelayCall(this, Hide, 2.5f);
	}
	
	void Hide(float t)
	{
		Game_SC.GameplayOn=true;
		Camera_SC.instance.maincamera.enabled=true;
		cam.enabled=false;
	}
}
