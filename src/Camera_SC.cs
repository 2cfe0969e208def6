/*
 * Camera state controller that publishes itself as the static instance on wake and holds the main
 * camera, dampening values and the last saved mode.
 */
using UnityEngine;
using Drakkar;

public class Camera_SC : State_Controller_L {
	
	public static Camera_SC instance;
	public Camera maincamera;
	
	public float FollowDampening;
	public float AngleDampening;
	
	public CAMERA_MODE InitialMode;
	
	public CameraConfig Config;
	
	#region Variables
	
	internal Transform TargetedObject;
	
	internal byte LastMode;
	
	#endregion
	
	protected override void SC_Awake ()
	{
		instance = this;
	}
	
	#region Methods
	
	/// <summary>
	/// Stores the current state in LastMode except for the four listed states, so while in one of
	/// them LastMode still holds the earlier ordinary state.
	/// </summary>
	public void SaveMode() {
		
		switch((Camera_SM.STATES)current_state) {
		case Camera_SM.STATES.FOLLOW_CHARLIE_CORPSE:
		case Camera_SM.STATES.LOOK_AT_THIS:
		case Camera_SM.STATES.SNAP_TO_THIS:
		case Camera_SM.STATES.NO_CAM_MOVEMENT:
			return;
		default:
			LastMode = current_state;
			return;
		}
	}
	
	#endregion
}
