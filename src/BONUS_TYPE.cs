// Pickup kinds, in the order GUITrail grants them; the weapon and trap names double as the
// WeaponsTraps.txt tags.
public enum BONUS_TYPE
{
	COIN,
	HEALTH,
	RECHARGE_GUN,
	RECHARGE_ENERGY,
	BASEBALL_BAT,
	KNIFE,
	KATANA,
	AXE,
	LASERSWORD,
	PISTOL,
	UZI,
	SHOTGUN,
	BAZOOKA,
	ENERGY_SHOCK,
	ENERGY_PLASMA,
	ENERGY_LASER,
	ENERGY_DARK,
	LEGHOLD,
	CIRCULAR_SAW,
	FREEZE,
	MINE,
	VAMPIRE_BOMB,
	AIRSTRIKE,
	LASER
}
