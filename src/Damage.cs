/*
 * Serializable damage description. SendHit packs its fields into the target controller's Params
 * and then sends a hit message. DAMAGE_TYPE lists the damage kinds.
 */
using UnityEngine;
using Drakkar;

[System.Serializable]
public class Damage {

	public DAMAGE_TYPE Type;
	public float BaseDamage = 10;
	public float KnockBack;
	public bool NoActivators = true;
	public bool Vampire;

	public bool CanFrag;

	public void SendHit(State_Controller hit_sc, State_Controller sender, Transform localTransform) {

		if (hit_sc == null) return;

		// Params layout: F1 is the damage and F2 the knockback. F3 and P2 carry booleans as 1 or
		// 0, P1 holds the type's integer value, P3 is cleared and O1 is the source transform.
		hit_sc.Params.F1 = BaseDamage;
		hit_sc.Params.F2 = KnockBack;
		hit_sc.Params.F3 = Vampire ? 1 : 0;
		
		hit_sc.Params.P1 = (int)Type;
		hit_sc.Params.P2 = CanFrag ? 1 : 0;
		hit_sc.Params.P3 = 0;
		
		hit_sc.Params.O1 = localTransform;
		
		if(NoActivators) {
			hit_sc.Params.O2 = Charlie_SC.instance;
		}
		else {
			hit_sc.Params.O2 = null;
		}

		hit_sc.Get_Msg("hit", sender);
	}
}

/// <summary>
/// Members from BLUNT onward have no explicit value and continue on from 20, so BLUNT is 21 and
/// FIRE is 26.
/// </summary>
public enum DAMAGE_TYPE {

	AMBUSH = 0,
	FALL = 1,
	CRUSH = 2,
	FLAMES = 3,
	CHEM = 4,
	ELEC = 5,
	GAS = 6,
	SHOCK = 7,
	MACHINE = 8,
	TALON = 9,
	YAKUZA_SHOTGUN = 10,
	ONI_KATANA = 11,
	BOMBER_BOMB = 12,
	NINJA_SHURIKEN = 13,
	ROCKABILLY_SHOTGUN = 14,
	SHOCKER_SHOCK = 15,
	MONK_BLOW = 16,
	MONSTER_HANDS = 17,
	ROBOT_LASER = 18,
	ALIEN_LASER = 19,
	MASTER_DEATH = 20,
	BLUNT,
	CUT,
	GUN,
	FRAGGED,
	ELECTROCUTE,
	FIRE
}
