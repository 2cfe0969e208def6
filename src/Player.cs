/*
 * Holds the player's progress in one static SaveGameData, alongside per-run flags and callbacks,
 * and moves it to and from PlayerPrefs. Load and Save both go through Sync, which walks one fixed
 * key list with the saving flag choosing the direction, so a new value must be added to that walk
 * to be both stored and restored. The Notify methods raise an achievement counter and mark every
 * tier it has reached.
 */
using System;
using UnityEngine;

public enum ePlayerMode
{
	SAVE,
	SURVIVAL
}

public static class Player
{
	const string LEADERBOARD = "max_combo";
	
	// Counts that unlock the ten tiers of a kind; combos have their own.
	static readonly int[] Tiers = { 1, 5, 10, 25, 50, 100, 250, 500, 1000, 2500 };
	static readonly int[] ComboTiers = { 2, 3, 4, 5, 6, 8, 10, 15, 20, 30 };
	
	public static SaveGameData SaveGame = new SaveGameData();
	public static ePlayerMode GameMode = ePlayerMode.SAVE;
	
	public static int CurrentTrapsNum;
	public static int CombatNotifications;
	public static bool InCombat;
	public static bool ActiveInstant;
	public static int MaxCombo;
	
	public static Action FreezeCommand;
	public static Action AirStrikeCommand;
	public static Action CountTargetables;
	
	internal static bool loaded;
	static bool saving;
	
	// Reads PlayerPrefs on the first call of the run only: later calls keep what the levels carried.
	public static void Load()
	{
		if(loaded) return;
		loaded = true;
		if(PlayerPrefs.GetInt("saved") == 1) Sync(false);
	}
	
	public static void Save()
	{
		Sync(true);
		PlayerPrefs.SetInt("saved", 1);
	}
	
	public static float GetDifficultyDamage()
	{
		// A multiplier of 0, as in a new save or one loaded without that key, counts as 1.
		return SaveGame.DamageMultiplier > 0 ? SaveGame.DamageMultiplier : 1;
	}
	
	public static bool HasWeapons() { return WeaponsNumber() > 0; }
	public static bool HasTraps() { return TrapsNumber() > 0; }
	public static int WeaponsNumber() { return Filled(SaveGame.WeaponSlots); }
	public static int TrapsNumber() { return Filled(SaveGame.TrapSlots); }
	
	public static void ShowLeaderboard()
	{
		if(PlayGameServices.isSignedIn()) PlayGameServices.showLeaderboard(LEADERBOARD);
	}
	
	/// <summary>
	/// Each counter is raised before the check, so the first jump gives count 1 and reaches the
	/// first tier.
	/// </summary>
	public static void Notify_Gear() { Reach(ACHIEVEMENTS.GEAR_1, ++SaveGame.Gears, Tiers); }
	public static void Notify_Jump() { Reach(ACHIEVEMENTS.JUMP_1, ++SaveGame.Jumps, Tiers); }
	public static void Notify_JumpAttack() { Reach(ACHIEVEMENTS.JUMP_ATTACK_1, ++SaveGame.JumpAttacks, Tiers); }
	public static void Notify_Death() { Reach(ACHIEVEMENTS.DEATH_1, ++SaveGame.deaths, Tiers); }
	public static void Notify_Fall() { Reach(ACHIEVEMENTS.FALL_1, ++SaveGame.Falls, Tiers); }
	/// <summary>
	/// The combo record is checked as stored, not raised.
	/// </summary>
	public static void Notify_MaxCombo() { Reach(ACHIEVEMENTS.MAX_COMBO_1, SaveGame.MaxCombo, ComboTiers); }
	
	static void Reach(ACHIEVEMENTS first, int count, int[] tiers)
	{
		// Sets tiers upward from the first while count reaches them, with tier i stored at first +
		// i, so each kind's ten achievements must sit in order in ACHIEVEMENTS. Example: a count
		// of 12 against Tiers passes 1, 5 and 10, so it sets first through first + 2.
		for(int i = 0; i < tiers.Length && count >= tiers[i]; i++)
			Achievements.achievements[(int)first + i] = true;
	}
	
	static int Filled(int[] slots)
	{
		int n = 0;
		// A slot of -1 is empty, while index 0 counts as filled.
		foreach(int s in slots) if(s >= 0) n++;
		return n;
	}
	
	// One PlayerPrefs key per value; the same walk writes (Save) or reads (Load).
	static void Sync(bool save)
	{
		saving = save;
		SaveGameData s = SaveGame;
		Ints("WeaponSlot", s.WeaponSlots);
		Ints("TrapSlot", s.TrapSlots);
		Info("Weapon", s.WeaponsInfo);
		Info("Gun", s.GunsInfo);
		Info("Energy", s.EnergyInfo);
		Info("Trap", s.TrapsInfo);
		// The enum goes through a local int because Int takes a ref int.
		int t = (int)s.lastShootableType;
		Int("LastShootable", ref t);
		s.lastShootableType = (WeaponType)t;
		Int("WeaponNumber", ref s.WeaponNumber);
		Int("TrapNumber", ref s.TrapNumber);
		Bools("WeaponPresent", s.WeaponsPresent);
		Bools("TrapPresent", s.TrapsPresent);
		Int("Coins", ref s.Coins);
		Bool("HighQuality", ref s.HighQuality);
		if(saving) PlayerPrefs.SetFloat("DamageMultiplier", s.DamageMultiplier);
		else s.DamageMultiplier = PlayerPrefs.GetFloat("DamageMultiplier");
		Ints("Medal", s.Medals);
		Int("LevelsUnlocked", ref s.LevelsUnlocked);
		Int("Gears", ref s.Gears);
		Int("Jumps", ref s.Jumps);
		Int("JumpAttacks", ref s.JumpAttacks);
		Int("mort", ref s.deaths);
		Int("Falls", ref s.Falls);
		Int("MaxCombo", ref s.MaxCombo);
		Ints("Achievements", Achievements.achievements.Bits);
	}
	
	static void Int(string key, ref int v)
	{
		// On load, a key that was never written reads as 0.
		if(saving) PlayerPrefs.SetInt(key, v); else v = PlayerPrefs.GetInt(key);
	}
	
	static void Bool(string key, ref bool v)
	{
		// Stored as 1 or 0; on load, any value other than 1 reads as false.
		int i = v ? 1 : 0;
		Int(key, ref i);
		v = i == 1;
	}
	
	static void Ints(string key, int[] a)
	{
		// One key per element with the index appended, for example WeaponSlot0 to WeaponSlot2 for
		// three slots.
		for(int i = 0; i < a.Length; i++) Int(key + i, ref a[i]);
	}
	
	static void Bools(string key, bool[] a)
	{
		for(int i = 0; i < a.Length; i++) Bool(key + i, ref a[i]);
	}
	
	static void Info(string key, WeaponInfo[] a)
	{
		for(int i = 0; i < a.Length; i++)
		{
			Int(key + "Ammo" + i, ref a[i].Ammo);
			Bool(key + "Possessed" + i, ref a[i].Possessed);
		}
	}
}
