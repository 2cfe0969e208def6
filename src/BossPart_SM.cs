/*
 * Handles hits on a boss part: it flashes a hit skin, scales damage when frozen, subtracts energy
 * and, on death, tells the boss which part was lost and hides itself. The external update restores
 * the normal or frozen skin once the flash time runs out.
 */
using UnityEngine;
using Drakkar;

public class BossPart_SM : StateMachine<BossPart_SC> 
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
	
	protected override void Setup_States ()
	{
		Set_Event(SM_MACHINE_EVENT.INITIALIZE,FirstBoot);
		Set_Event(SM_MACHINE_EVENT.UPDATE_EXTERNAL,ExternalUpdate);
		
		Register_Msg("hit",MSG_Hit);
		Register_Msg("Frozen",()=>
		{
			sc._skin.SetSkin("Freeze");
			sc.frozen = true;
		});
		
		Register_Msg("Unfreeze",()=>
		{
			sc._skin.Reset();
			sc.frozen = false;
		});
	}
	
	void MSG_Hit()
	{
		if(!sc.canBeHarmed) return;
		
		if(sc.Params.P1 == (int)DAMAGE_TYPE.FRAGGED) // Frag
			return;
		
		sc._skin.SetSkin("Hit");
		
		sc.whiteFlashTime = 0.1f;
		// Frozen parts take 30% more damage, e.g. 10 becomes 13.
		if(sc.frozen) 
			sc.Params.F1 *= 1.3f;
		
		if(sc.HitSound) sc.Audio.AddSound(sc.HitSound);
		
		// Damage types from FIRE upward arrive every frame, so they are scaled by frame time, e.g.
		// F1 50 at 0.02 s gives 1 per message.
		if( sc.Params.P1 >= (int)DAMAGE_TYPE.FIRE )
		{
			sc.Properties.ApplyDamage(sc.Params.F1 * Time.deltaTime);
		}
		else
		{
			sc.Properties.ApplyDamage(sc.Params.F1);
		}
		
		if(sc.Properties.IsDead())
		{
			// P1 must be set before the message so the boss knows which part died.
			sc.Boss.Params.P1 = sc.BossPart;
			sc.Boss.Get_Msg("leg--",sc);
			
			sc._gameObject.SetActive(false);
		}
	}
	
	void FirstBoot()
	{
		sc.Properties.ResetEnergy();
		sc.Audio = new AudioManager(sc._gameObject);
		
		sc.canBeHarmed = true;
	}
	
	void ExternalUpdate()
	{
		// -10 marks no flash pending, so the skin is restored only once after each flash.
		if(sc.whiteFlashTime > -10.0f)
		{
			if(sc.whiteFlashTime > 0.0f)
			{
				sc.whiteFlashTime -= DrakkarTime.DeltaTime();
			}
			else
			{
				if(!sc.frozen)
				{
					sc._skin.Reset();
				}
				else
				{
					sc._skin.SetSkin("Freeze");
				}
				
				sc.whiteFlashTime = -10.0f;
			}
		}
	}
	
	
}
