/*
 * Shows each eye renderer from EyeControl's local position: the left when x < -0.5, the right when
 * y > 0.5.
 */
using UnityEngine;

public class LidsDriver: MonoBehaviour
{
	public Renderer LeftEye;
	public Renderer RightEye;
	
	public Transform EyeControl;
	void LateUpdate()
	{
		LeftEye.enabled = EyeControl.localPosition.x < -0.5f;
		RightEye.enabled = EyeControl.localPosition.y > 0.5f;
	}
}
