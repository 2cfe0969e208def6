/*
 * Runs an Activator_SC through sleep, activation, deactivation and an optional camera cutscene.
 * "on" and "off" messages reach Activate and Deactivate, which gate on ActivateOnce, PushTime and
 * busy before changing state. Entering ACTIVATE or DEACTIVATE plays sound and animation and
 * messages the targets, unless a cutscene is due, in which case the chain MOVE_TO_CINEMATIC,
 * CINEMATIC_ACTIVATE, CINEMATIC_RETURN moves the camera to the first target, messages the targets
 * there, and returns to ACTIVATE or DEACTIVATE. Game_SC.GameplayOn is cleared around the cutscene,
 * and the next entry into ACTIVATE or DEACTIVATE restores it, taking a shortened path.
 */
using UnityEngine;
using Drakkar;

public class Activator_SM : StateMachine<Activator_SC>
{
	public enum STATES
	{
		SLEEP = 0,
		ACTIVATE,
		DEACTIVATE,
		MOVE_TO_CINEMATIC,
		CINEMATIC_ACTIVATE,
		CINEMATIC_RETURN,
		//--
		NUM_STATES
	}
	
	public STATES InitialState;
	
	void Awake()
	{
		Init_StateMachine((byte)STATES.NUM_STATES,(byte)InitialState);
	}
	
	protected override void Setup_States()
	{
		// Machine-wide messages, handled in every state; "free" lets other objects release the
		// switch as a trigger exit would.
		Register_Msg("hit",MSG_Hit);
		
		Register_Msg("free",()=>
		{
			sc.Free();
		});
		
		// SLEEP
		Set_Event(SM_MACHINE_EVENT.INITIALIZE,FirstBoot);
		Edit_State((byte)STATES.SLEEP);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,Sleep_StateEnter);
		// SLEEP and DEACTIVATE answer only "on" and ACTIVATE only "off", so repeated messages of
		// the same kind are ignored.
		Register_State_Msg("on",Activate);
		
		// ACTIVATE
		Edit_State((byte)STATES.ACTIVATE);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,Activate_StateEnter);
		Register_State_Msg("off",Deactivate);
		
		// DEACTIVATE
		Edit_State((byte)STATES.DEACTIVATE);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,Deactivate_StateEnter);
		Register_State_Msg("on",Activate); // activate during deacivation
		
		// MOVE_TO_CINEMATIC
		Edit_State((byte)STATES.MOVE_TO_CINEMATIC);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,MoveToCinematic_StateEnter);
		
		// CINEMATIC_ACTIVATE
		Edit_State((byte)STATES.CINEMATIC_ACTIVATE);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,CinematicActivate_StateEnter);
		
		// CINEMATIC_RETURN
		Edit_State((byte)STATES.CINEMATIC_RETURN);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,CinematicReturn_StateEnter);
	}
	
	void MSG_Hit()
	{		
		if(!sc.Shootable) return; 
		if(sc.Params.O3 != null) return;
		
		// Hits count only on Shootable switches, with Params.P1 equal to 2 or 3 and no Params.O3
		// set.
		if(sc.Params.P1 != 2 && sc.Params.P1 != 3)
			return;
		
		if(sc.busy) return;
		
		if(sc.fxSpot) sc.fxSpot.Emit(1);
		if(sc.SpecialSound) sc._audioM.PlaySound(sc.SpecialSound);
		sc.Get_Msg("on",null);
	}
	
	void FirstBoot()
	{
		// An AudioManager is created only if a sound or a key is configured, since key insertion
		// in Activator_SC also plays a sound.
		Transform t = sc._transform.FindChild("_fx");
		if(t) sc.fxSpot = t.particleSystem;
		
			if(sc._audioM == null)
			{
				if(sc.ActivationSound || sc.DeactivationSound || sc.SpecialSound || sc.NeedsKey != string.Empty)
				{
					sc._audioM = new AudioManager(sc._gameObject);
				}
			}
	}
	
	void Sleep_StateEnter()
	{
		// Without a required key the switch is marked as keyed, so IsAvailable can pass.
		if(sc.NeedsKey != string.Empty && !sc.HasKey)
		{
			sc.KeyObject.SetActive(false);
		}
		else
		{
			if(sc.KeyObject) sc.KeyObject.SetActive(true);
			sc.HasKey = true;
		}
	}
	
	void Activate_StateEnter()
	{
		if(sc.NeedsKey != string.Empty && !sc.HasKey)
			return;
		
		// GameplayOn being off here means a cutscene has just finished and already messaged the
		// targets, so this pass only restores gameplay and, for timed switches, schedules the
		// timed return to DEACTIVATE, which clears gameplay again.
		if(!Game_SC.GameplayOn)
		{
			Game_SC.GameplayOn = true;
			
			if(sc.PushTime > 0.0f)
			{
				Set_Timer(sc.PushTime,()=>
				{
					Game_SC.GameplayOn = false;
					Change_State((byte)STATES.DEACTIVATE);
				});
			}
			
			return;
		}
		
		if(sc.ActivationSound) sc._audioM.PlaySound(sc.ActivationSound);
			
		if(sc.ActivateAnim != string.Empty)
		{
			sc._animation.Play(sc.ActivateAnim);
			
			if(!sc.MustStayOn)
			{
				sc.busy = true;
				Tweener.DelayCall(sc,(t)=>{sc.busy = false;},sc._animation[sc.ActivateAnim].length);
			}
		}
		
		sc.Active = true;
		
		// Targets are messaged directly unless a cutscene is due; with CinematicOnce, a cutscene
		// is due until one has been shown, and it starts after a one-second delay.
		if(!sc.ApplyCinematic || (sc.ApplyCinematic && sc.CinematicOnce && sc.AlreadyAppliedCinematic))
		{
			sc.ActivateTargets();
			
			if(sc.PushTime > 0.0f)
			{
				Set_Timer_ChangeState(sc.PushTime,(byte)STATES.DEACTIVATE);
			}
		}
		else if(sc.ApplyCinematic)
		{
			Set_Timer_ChangeState(1.0f,(byte)STATES.MOVE_TO_CINEMATIC);
		}
	}
	
	void Activate()
	{
		// && binds tighter than ||, so this passes whenever ActivateOnce is off, or on the first
		// press when it is on.
		if(sc.ActivateOnce && !sc.AlreadyActivated || !sc.ActivateOnce)
		{
			sc.AlreadyActivated = true;
			
			if(!sc.busy)
			{
				if(!sc.ApplyCinematic || (sc.ApplyCinematic && sc.CinematicOnce && sc.AlreadyAppliedCinematic))
				{
					Change_State((byte)STATES.ACTIVATE);
				}
				else if(sc.ApplyCinematic) // FORCE CHANGE STATE
				{
					Force_Change_State((byte)STATES.ACTIVATE);
					
					// need to allow Charlie to see it. stop it from going to the start state.
					if(sc.Shootable)
					{
						Tweener.DelayCall(sc,(t)=>
						{
							Game_SC.GameplayOn = false;
						},0.4f);
					}
					else
					{
						Game_SC.GameplayOn = false;
					}
				}
			}
		}
	}
	
	void MoveToCinematic_StateEnter()
	{
		// The camera aims at a "_cutscene" child of the first target if present, otherwise at the
		// target itself; Targets must have at least one entry here.
		Transform Trans = sc.Targets[0]._transform.FindChild("_cutscene");
		if(!Trans) Trans = sc.Targets[0]._transform;
		
		sc.InCinematic = true;
		
		Camera_SC.instance.TargetedObject = Trans;
		Camera_SC.instance.SaveMode();
		
		if(!sc.CinematicSnap)
		{
			Camera_SC.instance.Get_Msg("LookAtThis",sc);
			
			Set_Timer_ChangeState(Camera_SC.instance.Config.CinematicTransitionTime,(byte)STATES.CINEMATIC_ACTIVATE);
		}
		else
		{
			Camera_SC.instance.Get_Msg("SnapToThis",sc);
			if(sc.SnapActivation) sc.SnapActivation.SetActive(true);
			Set_Timer_ChangeState(Camera_SC.instance.Config.CinematicTransitionTime,(byte)STATES.CINEMATIC_ACTIVATE);
		}
	}
	
	void CinematicActivate_StateEnter()
	{
		// Active tells whether the cutscene came from activation or deactivation;
		// Deactivate_StateEnter clears it before starting one.
		if(sc.Active) sc.ActivateTargets();
		else sc.DeactivateTargets();
		
		Set_Timer_ChangeState(2.0f,(byte)STATES.CINEMATIC_RETURN);
	}
	
	void CinematicReturn_StateEnter()
	{
		// A timed switch is marked only after its deactivation cutscene, so with PushTime 3 and
		// CinematicOnce it shows the cutscene on switching on and again on the timed switch-off,
		// then never again.
		if(sc.PushTime == 0.0f || (sc.PushTime > 0.0f && !sc.Active))
			sc.AlreadyAppliedCinematic = true;
		
		Charlie_SC.instance.EndAttackState();
		
		if(!sc.CinematicSnap)
		{
			Camera_SC.instance.Get_Msg("BackToCharlie",sc);
			// The state change and clearing InCinematic both wait one camera transition, so input
			// stays blocked until the camera is back.
			Set_Timer_ChangeState(Camera_SC.instance.Config.CinematicTransitionTime,sc.Active ? (byte)STATES.ACTIVATE : (byte)STATES.DEACTIVATE);
			Tweener.DelayCall(sc,(t)=>{sc.InCinematic = false;},Camera_SC.instance.Config.CinematicTransitionTime);
		}
		else
		{
			Camera_SC.instance.TargetedObject = Charlie_SC.instance._transform;
			Camera_SC.instance.Get_Msg("SnapToThis",sc);
			
			Camera_SC.instance.Get_Msg("LastMode",sc);
			
			// Snap mode needs no camera transition, so it returns to ACTIVATE or DEACTIVATE after
			// only 0.1 s.
			Set_Timer_ChangeState(0.1f,sc.Active ? (byte)STATES.ACTIVATE : (byte)STATES.DEACTIVATE);
			sc.InCinematic = false;
			if(sc.SnapActivation) sc.SnapActivation.SetActive(false);
		}
	}
	
	void Deactivate_StateEnter()
	{
		// With PushTime 0 this entry is the return from a cutscene and stops here; timed switches
		// clear GameplayOn in their timer, so they continue with the normal deactivation.
		if(!Game_SC.GameplayOn)
		{
			Game_SC.GameplayOn = true;
			
			if(sc.PushTime == 0.0f)
			{
				return;
			}
		}
		
		// A timed MustStayOn switch still being touched goes straight back to ACTIVATE instead of
		// switching off.
		if(sc.PushTime > 0.0f && sc.MustStayOn && sc.Touched)
		{
			Force_Change_State((byte)STATES.ACTIVATE);
			return;
		}		
		
		if(sc.DeactivationSound) sc._audioM.PlaySound(sc.DeactivationSound);
			
		if(sc.DeactivateAnim != string.Empty)
		{
			sc._animation.Play(sc.DeactivateAnim);
			
			if(!sc.MustStayOn)
			{
				sc.busy = true;
				
				// De_Busy gets the controller as an argument rather than through sc.
				Tweener.DelayScCall(sc,De_Busy,sc._animation[sc.DeactivateAnim].length,sc);
			}
		}
		
		if(!sc.ApplyCinematic || (sc.ApplyCinematic && sc.CinematicOnce && sc.AlreadyAppliedCinematic))
		{
			sc.DeactivateTargets();
			sc.Active = false;
		}
		else if(sc.Active)
		{
			// don't mark as active
			sc.Active = false;
			
			if(sc.ApplyCinematic)
			{
				Set_Timer_ChangeState(1.0f,(byte)STATES.MOVE_TO_CINEMATIC);
				Game_SC.GameplayOn = false;
			}
		}
	}
	
	void De_Busy(float t, State_Controller s)
	{
		(s as Activator_SC).busy = false;
	}
	
	void Deactivate()
	{
		// One-shot and timed switches ignore "off"; timed ones switch off only through the
		// PushTime timer.
		if(sc.ActivateOnce || sc.PushTime > 0.0f) return;
		
		if(!sc.busy)
		{
			if(!sc.ApplyCinematic || (sc.ApplyCinematic && sc.CinematicOnce && sc.AlreadyAppliedCinematic))
			{
				Change_State((byte)STATES.DEACTIVATE);
			}
			else if(sc.ApplyCinematic)
			{
				Force_Change_State((byte)STATES.DEACTIVATE);
				Game_SC.GameplayOn = false;
			}
		}
	}
}
