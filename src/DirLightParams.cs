/*
 * On wake, publishes this light's forward direction (w of 0) and its intensity-scaled color as the
 * global shader vectors _dirL and _colL.
 */
using UnityEngine;

public class DirLightParams : MonoBehaviour {
	
	void Awake() {
		Shader.SetGlobalVector("_dirL", new Vector4(transform.forward.x, transform.forward.y, transform.forward.z, 0));
		Shader.SetGlobalVector("_colL", new Vector4(light.color.r, light.color.g, light.color.b, 1.0f)*light.intensity);
	}
}
