/*
 * Holds the weapon configs for each kind, plus which type and index Charlie holds; Charlie_SC sets
 * the current fields from the save slots.
 */
using UnityEngine;
using Drakkar;

/// <summary>
/// The scene's weapon configs, in BONUS_TYPE order.
/// </summary>
[System.Serializable]
public class CharlieWeapons
{
	public LayerMask GunLayers;
	[Spawnable]
	public GameObject TrapSpawnFX;
	
	public Weapon[] WeaponsCut;
	public WeaponConfig[] Weapons;
	public GunConfig[] Guns;
	public EnergyConfig[] Energy;
	public TrapConfig[] Traps;
	
	internal WeaponType CurrentWeaponType;
	internal int CurrentWeapon;
	internal Weapon currentCut;
	
	// Empty hands
	public void Init()
	{
		// Blades hide through Weapon.Show, and guns by deactivating their hand object.
		foreach(Weapon w in WeaponsCut) w.Show(false);
		foreach(GunConfig g in Guns) g.rightHandSpawned.SetActive(false);
	}
}
