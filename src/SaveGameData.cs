// The saved game: slots hold item indexes (-1 = empty), the info arrays follow BONUS_TYPE order.
[System.Serializable]
public class SaveGameData
{
	public int[] WeaponSlots = { -1, -1, -1 };
	public int[] TrapSlots = { -1, -1, -1 };
	
	public WeaponInfo[] WeaponsInfo = NewInfo(5);
	public WeaponInfo[] GunsInfo = NewInfo(4);
	public WeaponInfo[] EnergyInfo = NewInfo(4);
	public WeaponInfo[] TrapsInfo = NewInfo(7);
	public WeaponType lastShootableType = WeaponType.GUN;
	
	// Carried from level to level by NewLevel: the drawers' item counts and filled places.
	public int WeaponNumber;
	public int TrapNumber;
	public bool[] WeaponsPresent = new bool[3];
	public bool[] TrapsPresent = new bool[3];
	
	public int Coins;
	public bool HighQuality;
	public float DamageMultiplier; // 0 = unset
	
	// Per level: 0 none, 1 silver, 2 gold; levels 1..LevelsUnlocked can be played.
	public int[] Medals = new int[10];
	public int LevelsUnlocked = 1;
	
	// Achievement counters.
	public int Gears;
	public int Jumps;
	public int JumpAttacks;
	public int deaths;
	public int Falls;
	public int MaxCombo;
	
	static WeaponInfo[] NewInfo(int n)
	{
		WeaponInfo[] a = new WeaponInfo[n];
		for(int i = 0; i < n; i++) a[i] = new WeaponInfo();
		return a;
	}
}
