/*
 * Fades a halo quad by camera distance and turns its Pivot toward the camera, working only while
 * the renderer is visible. Start disables the object outside high quality and fixes ClipRange and
 * ClipFade. Inside MinRange the quad is rebuilt at zero scale until the camera moves back out.
 * Between MinRange and MaxRange the halo brightens with distance, and beyond MaxRange it fades
 * between ClipFade and ClipRange.
 */
using UnityEngine;
using Drakkar;

[RequireComponent(typeof(QuadMapper))]
public class DrawHalo : MonoBehaviour {
	
	public float MinRange;
	public float MaxRange;
	public float ClipRange;
	public float ClipFade;
	public Transform Pivot;
	
	private bool calculate;
	
	private Transform _transform;
	
	private Color quadColor;
	private QuadMapper quad;
	
	private float cameraDistance;
	private Transform cameraTransform;
	
	private float haloFade;
	private float haloScale;
	private bool haloVisible = true;
	
	void OnBecameVisible() {
		calculate = true;
	}
	
	void OnBecameInvisible() {
		calculate = false;
	}
	
	void Start() {
		
		if(!Player.SaveGame.HighQuality) {
			gameObject.SetActive(false);
			return;
		}
	
		ClipRange = 19.9f;
		ClipFade = 17f;
	
		_transform = transform;
		
		if(Camera_SC.instance) {
			cameraTransform = Camera_SC.instance.maincamera.transform;
		}
		else {
			enabled = false;
			return;
		}
		
		quad = GetComponent<QuadMapper>();
		haloScale = quad.scale;
		quadColor = quad.col;
	}
	
	void LateUpdate () {
		
		if(!calculate) return;
		
		cameraDistance = Vector3.Distance(_transform.position, cameraTransform.position);
		
		if(haloVisible) {
			if(cameraDistance < MinRange) {
				quad.RebuildQuad(0, 1);
				haloVisible = false;
			}
			
			if(cameraDistance > MaxRange) {
				 // At a distance of 18.45, InverseLerp(17, 19.9) gives 0.5, so haloFade is 0.5.
				 haloFade = 1f - Mathf.InverseLerp(ClipFade, ClipRange, cameraDistance);
			}
			else {
				haloFade = Mathf.InverseLerp(MinRange, MaxRange, cameraDistance);
			}
			
			quad.SetColor(quadColor * Game_SC.sIll_Pulse * haloFade);
			
			Pivot.rotation = Quaternion.LookRotation(Pivot.position - cameraTransform.position);
		}
		else if(cameraDistance >= MinRange) {
			quad.RebuildQuad(haloScale, 1);
			haloVisible = true;
		}
	}
}
