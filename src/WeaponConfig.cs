/// <summary>
/// Animation clip names for a melee weapon's idle and run.
/// </summary>
[System.Serializable]
public class WeaponConfig
{
	public string IdleAnimation = "Idle";
	public string RunAnimation = "Run";
}
