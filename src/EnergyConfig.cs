/*
 * Serializable inspector settings for one energy weapon, including its default ammo, beam and fire
 * animation name.
 */
using UnityEngine;

[System.Serializable]
public class EnergyConfig
{
	public int DefaultAmmo = 10;
	public Color FlashColor = Color.white;
	public EnergyBeamHandler Beam;
	public Damage damage = new Damage();
	public float Length = 8;
	public string FireAnimation = "Energy";
}
