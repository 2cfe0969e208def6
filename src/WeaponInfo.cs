/// <summary>
/// Saved per-item state: ammo left and whether it is possessed.
/// </summary>
[System.Serializable]
public class WeaponInfo
{
	public int Ammo;
	public bool Possessed;
}
