using UnityEngine;
using Drakkar;

public class Camera_SM : StateMachine<Camera_SC>
{
	public enum STATES
	{
		// follow modes, in CAMERA_MODE order
		FOLLOW_CHARLIE = 0,
		FOLLOW_CHARLIE_VERTICAL,
		FOLLOW_CHARLIE_BACKWARD,
		CUSTOM_CAMERA,
		PIVOT_CAMERA,
		// temporary modes, never saved
		FOLLOW_CHARLIE_CORPSE,
		LOOK_AT_THIS,
		SNAP_TO_THIS,
		NO_CAM_MOVEMENT,
		//--
		NUM_STATES
	}
	
	void Awake()
	{
		Init_StateMachine((byte)STATES.NUM_STATES,(byte)GetComponent<Camera_SC>().InitialMode);
	}
	
	protected override void Setup_States()
	{
	}
}
