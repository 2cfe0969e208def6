/*
 * Flies a bonus marker from its current position to a sprite's driver position over a given time,
 * then reports the bonus to Game_SC. FlyTo records the endpoints and type and starts a Tweener
 * lerp. Each step moves x along BonusTrailsCurve and y linearly while z stays fixed. When the lerp
 * ends, EndOfJourney maps the bonus type to a message sent to Game_SC with Charlie_SC as sender.
 */
using UnityEngine;
using Drakkar;

public class GUITrail : MonoBehaviour {
	
	private BONUS_TYPE bonus;

	private Transform _transform;
	private Vector3 source;
	private Vector3 destination;
	private Vector3 v3;
	
	// Use this for initialization
	void Awake () {
	
		_transform = transform;
	}
	
	/// <summary>
	/// time is the lerp duration handed to Tweener. The driver's position is read once here, so
	/// later movement of the sprite is not followed.
	/// </summary>
	public void FlyTo(Drakkar.Sprite dest, float time, BONUS_TYPE type) {
	
		source = _transform.position;
		destination = dest.DrivenBy.Driver.position;
		bonus = type;
		
		Tweener.LerpCall(this, LerpToDestination, EndOfJourney, time, null);
	}
	
	void LerpToDestination(float t) {
		
		// x follows the curve value while y uses t directly, so the path bends unless the curve is
		// linear. For example, at t = 0.5 with a curve value of 0.8, x is 80% of the way and y is
		// 50%.
		v3.x = Mathf.Lerp(source.x, destination.x, Game_SC.instance.BonusTrailsCurve.Evaluate(t));
		v3.y = Mathf.Lerp(source.y, destination.y, t);
		// z stays at the start depth, so the marker moves in one plane.
		v3.z = source.z;
		
		_transform.position = v3;
	}
	
	void EndOfJourney(float t) {
	
		// Counter bonuses send names ending in ++ and item unlocks send Add_ names. Any BONUS_TYPE
		// not listed sends no message.
		switch(bonus) {
		case BONUS_TYPE.COIN:
			Game_SC.instance.Get_Msg("Coin++", Charlie_SC.instance);
			break;
		case BONUS_TYPE.HEALTH:
			Game_SC.instance.Get_Msg("Health++", Charlie_SC.instance);
			break;
		case BONUS_TYPE.RECHARGE_GUN:
			Game_SC.instance.Get_Msg("Gun++", Charlie_SC.instance);
			break;
		case BONUS_TYPE.RECHARGE_ENERGY:
			Game_SC.instance.Get_Msg("Energy++", Charlie_SC.instance);
			break;
		case BONUS_TYPE.BASEBALL_BAT:
			Game_SC.instance.Get_Msg("Add_Bat", Charlie_SC.instance);
			break;
		case BONUS_TYPE.KNIFE:
			Game_SC.instance.Get_Msg("Add_Knife", Charlie_SC.instance);
			break;
		case BONUS_TYPE.KATANA:
			Game_SC.instance.Get_Msg("Add_Katana", Charlie_SC.instance);
			break;
		case BONUS_TYPE.AXE:
			Game_SC.instance.Get_Msg("Add_Axe", Charlie_SC.instance);
			break;
		case BONUS_TYPE.LASERSWORD:
			Game_SC.instance.Get_Msg("Add_LSword", Charlie_SC.instance);
			break;
		case BONUS_TYPE.PISTOL:
			Game_SC.instance.Get_Msg("Add_Pistol", Charlie_SC.instance);
			break;
		case BONUS_TYPE.UZI:
			Game_SC.instance.Get_Msg("Add_Uzi", Charlie_SC.instance);
			break;
		case BONUS_TYPE.SHOTGUN:
			Game_SC.instance.Get_Msg("Add_Shotgun", Charlie_SC.instance);
			break;
		case BONUS_TYPE.BAZOOKA:
			Game_SC.instance.Get_Msg("Add_Bazooka", Charlie_SC.instance);
			break;
		case BONUS_TYPE.ENERGY_SHOCK:
			Game_SC.instance.Get_Msg("Add_Shock", Charlie_SC.instance);
			break;
		case BONUS_TYPE.ENERGY_PLASMA:
			Game_SC.instance.Get_Msg("Add_Plasma", Charlie_SC.instance);
			break;
		case BONUS_TYPE.ENERGY_LASER:
			Game_SC.instance.Get_Msg("Add_Laser", Charlie_SC.instance);
			break;
		case BONUS_TYPE.ENERGY_DARK:
			Game_SC.instance.Get_Msg("Add_Dark", Charlie_SC.instance);
			break;
		case BONUS_TYPE.LEGHOLD:
			Game_SC.instance.Get_Msg("Leghold++", Charlie_SC.instance);
			break;
		case BONUS_TYPE.CIRCULAR_SAW:
			Game_SC.instance.Get_Msg("Saw++", Charlie_SC.instance);
			break;
		case BONUS_TYPE.FREEZE:
			Game_SC.instance.Get_Msg("Freeze++", Charlie_SC.instance);
			break;
		case BONUS_TYPE.MINE:
			Game_SC.instance.Get_Msg("Mine++", Charlie_SC.instance);
			break;
		case BONUS_TYPE.VAMPIRE_BOMB:
			Game_SC.instance.Get_Msg("Vamp++", Charlie_SC.instance);
			break;
		case BONUS_TYPE.AIRSTRIKE:
			Game_SC.instance.Get_Msg("AirStrike++", Charlie_SC.instance);
			break;
		case BONUS_TYPE.LASER:
			Game_SC.instance.Get_Msg("Laser++", Charlie_SC.instance);
			break;
		}
	}
	
	void OnDrawGizmos() {
	}
}
