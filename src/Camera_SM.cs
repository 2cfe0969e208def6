using UnityEngine;
using Drakkar;

// The rig (this object) goes to the point it frames; Config.Dolly, its child, turns the layout
// (the pivot); the camera, on the dolly, takes the layout's offset and angle.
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
	
	Transform cam, custom, goal;
	Vector3 from;
	float blend;
	byte layout;
	
	void Awake()
	{
		Init_StateMachine((byte)STATES.NUM_STATES,(byte)GetComponent<Camera_SC>().InitialMode);
	}
	
	protected override void Setup_States()
	{
		cam = sc.maincamera.transform;
		
		Register_Msg("Normal",()=>{Change_State((byte)STATES.FOLLOW_CHARLIE);});
		Register_Msg("Vertical",()=>{Change_State((byte)STATES.FOLLOW_CHARLIE_VERTICAL);});
		Register_Msg("Backward",()=>{Change_State((byte)STATES.FOLLOW_CHARLIE_BACKWARD);});
		Register_Msg("Custom",()=>
		{
			custom = (Transform)sc.Params.O1;
			Change_State((byte)STATES.CUSTOM_CAMERA);
		});
		Register_Msg("Pivot",MSG_Pivot);
		Register_Msg("LookAtThis",()=>{Look(sc.TargetedObject,0,STATES.LOOK_AT_THIS);});
		Register_Msg("SnapToThis",()=>{Look(sc.TargetedObject,1,STATES.SNAP_TO_THIS);});
		Register_Msg("BackToCharlie",()=>{Look(Charlie_SC.instance._transform,0,STATES.LOOK_AT_THIS);});
		Register_Msg("LastMode",()=>{Change_State(sc.LastMode);});
		Register_Msg("CharlieIsDead",()=>{Change_State((byte)STATES.FOLLOW_CHARLIE_CORPSE);});
		Register_Msg("Stop",()=>{Change_State((byte)STATES.NO_CAM_MOVEMENT);});
		Register_Msg("NoMove",()=>{Change_State((byte)STATES.NO_CAM_MOVEMENT);});
		
		// the follow modes and the corpse view
		for(byte s = 0; s <= (byte)STATES.FOLLOW_CHARLIE_CORPSE; s++)
		{
			Edit_State(s);
			Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Follow_StateUpdate);
		}
		
		// CUSTOM_CAMERA
		Edit_State((byte)STATES.CUSTOM_CAMERA);
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Custom_StateUpdate);
		
		// LOOK_AT_THIS, SNAP_TO_THIS
		Edit_State((byte)STATES.LOOK_AT_THIS);
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Look_StateUpdate);
		Edit_State((byte)STATES.SNAP_TO_THIS);
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Look_StateUpdate);
	}
	
	void MSG_Pivot()
	{
		Vector3 d = ((Transform)sc.Params.O1).position - Charlie_SC.instance._transform.position;
		d.y = 0;
		Quaternion a = sc.Config.Dolly.localRotation, b = Quaternion.LookRotation(d);
		// the layout it is entered from; a mode saved inside a pivot is the pivot itself
		if(sc.LastMode != (byte)STATES.PIVOT_CAMERA) layout = sc.LastMode;
		Change_State((byte)STATES.PIVOT_CAMERA);
		// turned once, over the transition; the trigger's exit turns it back
		Tweener.LerpCall(sc,(t)=>{sc.Config.Dolly.localRotation = Quaternion.Slerp(a,b,t);},null,sc.Config.CinematicTransitionTime);
	}
	
	// Blends (or cuts, b = 1) the rig from where it is to t
	void Look(Transform t, float b, STATES s)
	{
		goal = t;
		blend = b;
		from = b > 0 ? t.position : sc._transform.position;
		sc._transform.position = from;
		Change_State((byte)s);
	}
	
	void Follow_StateUpdate()
	{
		// the pivot keeps the layout it was entered from
		Move(Charlie_SC.instance._transform.position,sc.current_state == (byte)STATES.PIVOT_CAMERA ? layout : sc.current_state);
	}
	
	void Custom_StateUpdate()
	{
		float dt = DrakkarTime.DeltaTime();
		cam.position = Vector3.Lerp(cam.position,custom.position,sc.FollowDampening * dt);
		cam.rotation = Quaternion.Slerp(cam.rotation,custom.rotation,sc.AngleDampening * dt);
	}
	
	void Look_StateUpdate()
	{
		blend += DrakkarTime.DeltaTime() / sc.Config.CinematicTransitionTime;
		sc._transform.position = Vector3.Lerp(from,goal.position,sc.Config.CinematicTransition.Evaluate(blend));
		Move(sc._transform.position,sc.LastMode);
		// back on Charlie: the saved mode again
		if(blend >= 1 && goal == Charlie_SC.instance._transform) Change_State(sc.LastMode);
	}
	
	// Damps the rig toward p and the camera toward the layout of mode s
	void Move(Vector3 p, byte s)
	{
		CameraConfig c = sc.Config;
		float a = c.PlayAngle, dt = DrakkarTime.DeltaTime();
		Vector3 d = c.PlayDolly;
		
		switch((STATES)s)
		{
		case STATES.FOLLOW_CHARLIE_VERTICAL:
			a = c.PlayAngleVertical;
			d = c.PlayVerticalDolly;
			break;
		case STATES.FOLLOW_CHARLIE_BACKWARD:
			d += Vector3.back * c.BackwardOffset;
			break;
		case STATES.FOLLOW_CHARLIE_CORPSE:
			a = c.DeadSequenceAngle;
			d = c.DeadSequenceDolly;
			break;
		}
		
		sc._transform.position = Vector3.Lerp(sc._transform.position,p,sc.FollowDampening * dt);
		cam.localPosition = Vector3.Lerp(cam.localPosition,d,sc.FollowDampening * dt);
		cam.localRotation = Quaternion.Slerp(cam.localRotation,Quaternion.Euler(a,0,0),sc.AngleDampening * dt);
	}
}
