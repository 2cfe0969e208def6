/*
 * Each frame it scales InitialColor by LuminosityChange at the elapsed time and writes the result
 * to the material's color property, restoring the initial color when the application quits.
 */
using UnityEngine;

public class MaterialPulser : MonoBehaviour
{
	public string ColorParameter = "_Color";
	public Material material;
	public AnimationCurve LuminosityChange;
	public Color InitialColor;
	public bool KeepAlpha=true;
	
	
	Color initialColor;
	
	float time;
	
	Color col;
	
	void Awake()
	{
		time = 0;
		initialColor = InitialColor;
	}
	
	void Update()
	{
		col=initialColor * LuminosityChange.Evaluate(time);
		// Keeps the original alpha so only brightness pulses.
		if (KeepAlpha) col.a = initialColor.a;
			
		material.SetColor(ColorParameter, col);
		
		time+= Time.deltaTime;
	}

	void OnApplicationQuit()
	{
		material.SetColor(ColorParameter, initialColor);
	}
}
