/*
 * Pushes fog color, start, multiplier and SH9 level to global shader values, sets ambient light to
 * the fog color times FogToAmbient, and matches the main camera's background. Awake applies the
 * inspector values once and then clears Active, so LateUpdate re-applies them only if Active is
 * set again. ExecuteInEditMode makes this run in the editor as well. SetFog applies caller values
 * and also clears Active so they are not overwritten, and Reset restores the inspector values.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FogManager : MonoBehaviour {
	
	public static FogManager instance;
	 
	public Color FogColor;
	public float FogScale;
	public float FogOffset;
	public Color FogToAmbient = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	public float SH9Level = 0.8f;
	public bool Active = true;

	void Awake() {
		
		instance = this;
		
		SetFogParams();
		
		Active = false;
	}
	
	public static void Reset() {
		if(instance) instance.SetFogParams();
	}
	
	public static void SetFog(Color fog, float offset, float scale, float SH9, Color fogToAmbient) {
		
		if(instance) {
			
			instance.Active = false;
	
			Shader.SetGlobalColor("_fog", fog);
			Shader.SetGlobalFloat("_fstart", offset);
			Shader.SetGlobalFloat("_fmult", scale);
			Shader.SetGlobalFloat("_SH9", SH9);
			
			RenderSettings.ambientLight = fog * fogToAmbient;
			
			if(Camera_SC.instance) Camera_SC.instance.maincamera.backgroundColor = fog;
		}
	}
	
	private void SetFogParams() {
		UpdateFog();
	}
	
	void LateUpdate() {
		if(Active) UpdateFog();
	}
	
	void UpdateFog() {

		Shader.SetGlobalColor("_fog", FogColor);
		Shader.SetGlobalFloat("_fstart", FogOffset);
		Shader.SetGlobalFloat("_fmult", FogScale);
		Shader.SetGlobalFloat("_SH9", SH9Level);
		
		RenderSettings.ambientLight = FogColor * FogToAmbient;
		
		if(Camera_SC.instance) Camera_SC.instance.maincamera.backgroundColor = FogColor;
	}
}
