using UnityEngine;

[System.Serializable]
public class EnergyConfig
{
	public int DefaultAmmo = 10;
	public Color FlashColor = Color.white;
}
