/*
 * Handles a breakable object. Each hit flashes it white and costs energy; at zero energy it spawns
 * its FX and bonuses, plays its sequence, signals ActivateOnBreak and hides itself.
 */
using UnityEngine;
using Drakkar;

public class Breakable_SM : StateMachine<Breakable_SC>
{
	public enum STATES
	{
		INIT = 0,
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
		Set_Event(SM_MACHINE_EVENT.INITIALIZE,()=>
		{
			sc.Properties.ResetEnergy();
		});
		Set_Event(SM_MACHINE_EVENT.UPDATE_EXTERNAL,ExternalUpdate);
		
		Register_Msg("hit",MSG_Hit);
	}
	
	void MSG_Hit()
	{
		if(sc.destroyed) return;
		
		sc._skin.SetSkin("Hit");
		// The flash lasts 0.1 seconds; ExternalUpdate counts it down and then restores the skin.
		sc.whiteFlashTime = 0.1f;
		if(sc.HitFX) D_MainSpawner.spawn(sc.HitFX,sc.FxSpot);
		
		// Fire and above are damage per second, as for BossPart_SM
		if(sc.Params.P1 >= (int)DAMAGE_TYPE.FIRE)
			sc.Properties.ApplyDamage(sc.Params.F1 * Time.deltaTime);
		else
			sc.Properties.ApplyDamage(sc.Params.F1);
		
		if(!sc.Properties.IsDead()) return;
		
		sc.destroyed = true;
		if(sc.DestroyFX) D_MainSpawner.spawn(sc.DestroyFX,sc.FxSpot);
		foreach(Breakable_SC.SpawnArray b in sc.BonusObject)
			D_MainSpawner.spawn(b.spawnable,sc.FxSpot);
		
		Sequencer seq;
		// If Sequences is null or lacks the key, nothing plays.
		if(Sequencer.Sequences != null && Sequencer.Sequences.TryGetValue(sc.SequencerFX,out seq)) seq.Play();
		
		if(sc.ActivateOnBreak) sc.ActivateOnBreak.Get_Msg("on",sc);
		sc._gameObject.SetActive(false);
	}
	
	void ExternalUpdate()
	{
		// -10: no flash running
		if(sc.whiteFlashTime > -10.0f)
		{
			if(sc.whiteFlashTime > 0.0f)
				sc.whiteFlashTime -= DrakkarTime.DeltaTime();
			else
			{
				sc._skin.Reset();
				// Parking the timer at -10 makes the skin reset happen only once.
				sc.whiteFlashTime = -10.0f;
			}
		}
	}
}
