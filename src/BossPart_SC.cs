/*
 * Holds the damage model for a hittable piece, an energy pool with multiplier, pain threshold and
 * fire and ice effects, in PuppetProperties, and BossPart_SC wraps one together with the boss
 * controller it reports to. BossPart_SM applies hits through ApplyDamage and checks IsDead.
 */
using UnityEngine;
using Drakkar;

[System.Serializable]
public class PuppetProperties
{
	public float Energy;
	public float PainThreshold;
	public float RecoveryTime = 0.5f;
	public float DamageMultiplier = 1.0f;
	
	public ParticleSystem FireFX;
	public ParticleSystem IceFX;
	public AudioSource FireSFX;
	[Spawnable]
	public GameObject FreezeOn;
	[Spawnable]
	public GameObject FreezeOff;
	[Spawnable]
	public GameObject FreezeFrag;
	
	public Transform HitSpot;
	
	public Transform MeshRoot;
	
	internal float FireFXTime = 0.0f;
	
	internal float CurrentEnergy;
	
	public PuppetProperties()
	{
		// Serialized Energy is not assigned yet when Unity constructs this object, so
		// CurrentEnergy must be reset again after loading, as BossPart_SM.FirstBoot does.
		ResetEnergy();
	}
	
	public void ResetEnergy()
	{
		CurrentEnergy = Energy;
	}
	
	public bool ApplyDamage(float d)
	{
		CurrentEnergy -= (d * DamageMultiplier);
		
		// Energy drops on every hit; the return value only says if the scaled hit reached
		// PainThreshold, e.g. d 10 with multiplier 1.5 gives 15, which passes a threshold of 12.
		return (d * DamageMultiplier) >= PainThreshold;
	}
	
	public void HitVFX(DAMAGE_TYPE type)
	{
		switch(type)
		{
		case DAMAGE_TYPE.BLUNT:
			D_MainSpawner.spawn("Hit",HitSpot);
			break;
		
		case DAMAGE_TYPE.CUT:
			D_MainSpawner.spawn("HitCut",HitSpot);
			break;
		
		case DAMAGE_TYPE.GUN:
			D_MainSpawner.spawn("HitGun",HitSpot);
			break;
		
		case DAMAGE_TYPE.FIRE:
			if(!FireFX.isPlaying)
			{
				FireFX.Play(true);
				FireSFX.Play();
			}
			// Each fire hit refills this 1-second window; HandleFire counts it down and stops the
			// effects once it lapses.
			FireFXTime = 1.0f;
			break;
		}
	}
	
	public void HandleFire()
	{
		if(FireFXTime > 0.0f)
		{
			FireFXTime -= Time.deltaTime;
			
			if(FireFXTime <= 0.0f)
			{
				StopFire();
			}
		}
		else
		{
			FireFXTime = 0.0f;
		}
	}
	
	public void StopFire()
	{
		FireFX.Stop(true);
		FireSFX.Stop();
	}
	
	public bool IsFragged()
	{
		// Fragged once energy falls 60% of Energy below zero, e.g. Energy 100 frags at -60.
		return (CurrentEnergy <= (-Energy*0.6f));
	}
	
	public bool IsDead()
	{
		return (CurrentEnergy <= 0.0f);
	}
	
	public void PlayIce()
	{
		IceFX.Clear(true);
		IceFX.Play(true);
	}
	
	public void StopIce()
	{
		IceFX.Stop(true);
	}
	
	public void ClearIce()
	{
		IceFX.Clear(true);
	}
}

public class BossPart_SC : State_Controller {
	
	/// <summary>
	/// Sent to the boss in Params.P1 when this part dies.
	/// </summary>
	public int BossPart;
	
	public PuppetProperties Properties;
	public State_Controller Boss;
	
	public SoundFX HitSound;
	
	internal AudioManager Audio;
	
	internal bool frozen = false;
	internal float whiteFlashTime = 0.0f;
	
	internal bool canBeHarmed = true;
}
