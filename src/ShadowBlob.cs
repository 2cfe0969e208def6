/*
 * Places a blob shadow under Caster each LateUpdate by casting a ray straight down, up to
 * FarOcclusion, against Layers. On a hit it sits DistanceOffset above the hit point, optionally
 * tilts to the surface normal and shades by height. With no hit its renderer is hidden.
 */
using UnityEngine;
using Drakkar;

public class ShadowBlob : MonoBehaviour {
	
	public float DistanceOffset = 0.05f;
	public float NearOcclusion = 0.5f;
	public float FarOcclusion = 3f;
	public bool calculateColor = true;
	public Transform Caster;
	public bool NoOrientation;
	public bool colorize;
	public LayerMask Layers;
	
	internal bool calculate = true;
	
	internal float ColorOffset;
	
	private Transform _transform;
	private Color initialColor;
	
	private Vector3 v3;
	private Ray ray;
	private RaycastHit hit;
	
	private Renderer _renderer;
	private QuadMapper quad;
	
	void Awake () {
		
		_transform = transform;
		_renderer = renderer;
		quad = GetComponent<QuadMapper>();
		initialColor = quad.col;
		
		ray = new Ray(Vector3.zero, Vector3.down);
	}
	
	void LateUpdate () {
		
		if(!calculate) return;
		
		v3 = Caster.position;

		ray.origin = v3;
		
		if(Physics.Raycast(ray, out hit, FarOcclusion, Layers.value)) {
			
			_renderer.enabled = true;
			
			v3.y = hit.point.y + DistanceOffset;
			
			if(calculateColor){
			// Height drives the blend. With the default values, a caster 1.75 above the shadow
			// gives (1.75 - 0.5) / 2.5 = 0.5, plus ColorOffset, which Dissolver raises during its
			// fade. Color.Lerp clamps the result to the 0 to 1 range.
			quad.SetColor(Color.Lerp(Color.black, colorize? initialColor : Color.white, ColorOffset + (((ray.origin.y - v3.y) - NearOcclusion) / (FarOcclusion - NearOcclusion))));
			}
		
			if(!NoOrientation) {
				_transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
			}
			
			_transform.position = v3;
			return;
		}
		else
		_renderer.enabled = false;
	}
}
