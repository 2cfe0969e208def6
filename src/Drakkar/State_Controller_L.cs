namespace Drakkar
{
	// Its machine updates in LateUpdate
	public class State_Controller_L : State_Controller
	{
	}
}
