/*
 * Turns trigger contacts, and hits routed through its state machine, into "on" and "off" messages
 * for two lists of target controllers. Colliders that pass the layer filter either register this
 * switch with Charlie_SC as its current activator, when NeedsCharlieActivation is set, or send
 * "on" and "off" to this controller, which Activator_SM handles. HowMany counts overlapping
 * colliders, so only the first entry switches on and, for MustStayOn, only the last exit switches
 * off. Objects entering or leaving that carry a State_Controller also receive "act" or "deact".
 * The flags below are read mostly by Activator_SM to choose timing, sound, animation and an
 * optional cutscene.
 */
using UnityEngine;
using Drakkar;

public class Activator_SC : State_Controller
{	
	public SoundFX ActivationSound;
	public SoundFX DeactivationSound;
	public SoundFX SpecialSound;
	public bool NeedsCharlieActivation;
	public bool MustStayOn;
	public bool InvertActivation;
	/// <summary>
	/// When above zero, Activator_SM schedules a return to DEACTIVATE this many seconds after
	/// activation and ignores "off" messages.
	/// </summary>
	public float PushTime;
	public bool ActivateOnce;
	public bool ApplyCinematic;
	public bool CinematicOnce = true;
	public bool CinematicSnap;
	public GameObject SnapActivation;
	public bool Shootable;
	public GameObject KeyObject;
	public string NeedsKey = string.Empty;
	
	[AnimSelector]
	public string ActivateAnim = string.Empty;
		
	[AnimSelector]
	public string DeactivateAnim = string.Empty;
	
	public State_Controller[] Targets;
	public State_Controller[] TargetsDeact;
	
	public Color GizmoColor;
	
	/// <summary>
	/// busy is set while a non-MustStayOn activate or deactivate animation plays; it blocks
	/// Activate, Deactivate, hits and IsAvailable.
	/// </summary>
	internal bool Active,busy;
	internal bool HasKey,InCinematic;
	internal bool AlreadyActivated;
	internal bool AlreadyAppliedCinematic;
	internal ParticleSystem fxSpot;
	
	internal bool Touched;
	/// <summary>
	/// Number of accepted colliders currently inside the trigger, raised on enter and lowered in
	/// Free.
	/// </summary>
	internal int HowMany;
	
	/// <summary>
	/// Targets get "on" and TargetsDeact get "off"; InvertActivation swaps both, and
	/// DeactivateTargets sends the reverse pair.
	/// </summary>
	public void ActivateTargets()
	{		
		foreach(State_Controller s in Targets)
		{
			s.Get_Msg(InvertActivation? "off" : "on",this);
		}
		
		foreach(State_Controller s in TargetsDeact)
		{
			s.Get_Msg(InvertActivation? "on" : "off",this);
		}
	}
	
	public void DeactivateTargets()
	{		
		foreach(State_Controller s in Targets)
		{
			s.Get_Msg(InvertActivation? "on" : "off",this);
		}
		
		foreach(State_Controller s in TargetsDeact)
		{
			s.Get_Msg(InvertActivation? "off" : "on",this);
		}
	}
	
	void OnTriggerEnter(Collider coll)
	{		
		// Shootable switches react only to layers 22 or 20; other switches only to layers 9 or 21,
		// unless MustStayOn is set, in which case any collider counts.
		if(Shootable && coll.gameObject.layer != 22 && coll.gameObject.layer != 20) return;
		if(!Shootable && !MustStayOn && coll.gameObject.layer != 9 && coll.gameObject.layer != 21) return;
		Touched = true;
		++HowMany;
		
		if(NeedsCharlieActivation)
		{
			Charlie_SC.instance.CurrentActivator = this;
			
			// The key is accepted only if one is required, not yet held, and matches Charlie's
			// current key, which is then cleared so it is used once.
			if(NeedsKey != string.Empty && !HasKey && Charlie_SC.instance.CurrentKey == NeedsKey)
			{
				HasKey = true;
				KeyObject.SetActive(true);
				Player.Notify_Gear();
				_audioM.PlaySound(Game_SC.instance.Sounds.KeySetSound);
				Charlie_SC.instance.CurrentKey = string.Empty;
				
				D_MainSpawner.spawnAndParent(Game_SC.instance.KeyTakenFX,_transform);
			}
		}
		else
		{
			// With two bodies on the trigger, only the first entry (HowMany 1) sends "on"; the
			// second (HowMany 2) sends nothing.
			if(HowMany == 1) Get_Msg("on",this);
		}
		
		State_Controller s = coll.GetComponent<State_Controller>();
		if(s)
		{
			s.Get_Msg("act",this);
		}
	}
	
	void OnTriggerExit(Collider coll)
	{
		if(Shootable && coll.gameObject.layer != 22 && coll.gameObject.layer != 20) return;
		if(!Shootable && !MustStayOn && coll.gameObject.layer != 9 && coll.gameObject.layer != 21) return;
		
		// Exit shares Free with the "free" message, so both lower HowMany the same way.
		Free();
		
		State_Controller s = coll.GetComponent<State_Controller>();
		if(s)
		{
			s.Get_Msg("deact",this);
		}
	}
	
	public void Free()
	{
		Touched = false;
		--HowMany;
		
		if(NeedsCharlieActivation)
		{
			Charlie_SC.instance.CurrentActivator = null;
		}
		else
		{
			// For a reusable MustStayOn switch, two bodies leaving take HowMany from 2 to 1 to 0,
			// and only the second exit sends "off".
			if(!ActivateOnce && MustStayOn && HowMany <= 0)
			{
				Get_Msg("off",this);
			}
		}
		
		Game_SC.instance.HideGearBalloon();
	}
	
	public bool IsAvailable()
	{
		// HasKey also holds for keyless switches, because Activator_SM's SLEEP entry sets it when
		// no key is needed.
		return !busy && (!AlreadyActivated || !ActivateOnce) && !InCinematic && Game_SC.GameplayOn && HasKey;
	}
	
	void OnDrawGizmos()
	{
		// A null entry in either target list draws only an "Error" icon and skips the rest of the
		// drawing.
		if(!DrakkarTrigger.Gizmo) return;
		
		foreach(State_Controller s in Targets)
		{
			if(s == null)
			{
				Gizmos.DrawIcon(transform.position,"Error");
				return;
			}
		}
		
		foreach(State_Controller s in TargetsDeact)
		{
			if(s == null)
			{
				Gizmos.DrawIcon(transform.position,"Error");
				return;
			}
		}
		
		if(Gizmo)
		{
			Gizmos.color = Color.red;
			
			foreach(State_Controller s in Targets)
			{
				if(s != null)
				{	
					DrakkarGizmos.DrawArc(transform.position,s.transform.position,0.25f,Color.red,Vector3.up);
					Gizmos.DrawSphere(s.transform.position,0.3f);
				}
			}
			
			Gizmos.color = Color.black;
			foreach(State_Controller s in TargetsDeact)
			{
				if(s != null)
				{	
					DrakkarGizmos.DrawArc(transform.position,s.transform.position,0.25f,Color.black,Vector3.up);
					Gizmos.DrawSphere(s.transform.position,0.3f);
				}
			}
			
			if(GetComponent<BoxCollider>())
			{
				Gizmos.color = GizmoColor;
				// The matrix puts the cube in the collider's local space so it follows rotation
				// and scale; it is reset afterwards so later gizmos are drawn in world space.
				Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.localScale);
				Gizmos.DrawCube(GetComponent<BoxCollider>().center, GetComponent<BoxCollider>().size);
				Gizmos.matrix = Matrix4x4.identity;
			}
			
			if(GetComponent<SphereCollider>())
			{
				Gizmos.color = GizmoColor;
				Gizmos.DrawSphere(transform.position + GetComponent<SphereCollider>().center,GetComponent<SphereCollider>().radius);
			}
		}
	}	
}
