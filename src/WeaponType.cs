/// <summary>
/// Weapon kinds; Player saves lastShootableType as this int value.
/// </summary>
public enum WeaponType
{
	CUT,
	GUN,
	ENERGY
}
