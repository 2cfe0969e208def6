using Drakkar;

/// <summary>
/// The enemy's controller.
/// </summary>
public class Puppet_SC : State_Controller
{
	public static string[] HitAnims = { "Hit1", "Hit2", "Hit3", "Hit4", "Hit5" };
}
