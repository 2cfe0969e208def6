/*
 * Serializable camera settings: the dolly transform, a transition curve and time, and the angles
 * and dolly offsets used in play and in the dead sequence.
 */
using UnityEngine;

[System.Serializable]
public class CameraConfig
{
	public Transform Dolly;
	
	public AnimationCurve CinematicTransition;
	
	public float PlayAngle = 23;
	public float PlayAngleVertical = 36;
	public Vector3 PlayDolly= new Vector3(0,1,-8) ;
	public Vector3 PlayVerticalDolly= new Vector3(0,1,-8) ;
	
	public float DeadSequenceAngle = 36;
	public float BackwardOffset = 1;
	public Vector3 DeadSequenceDolly= new Vector3(0,0,-6);
	
	
	
	public float CinematicTransitionTime = 1;
}
