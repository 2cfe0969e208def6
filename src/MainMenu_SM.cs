using UnityEngine;
using Drakkar;

public class MainMenu_SM : StateMachine<MainMenu_SC>
{
	public enum STATES
	{
		MAIN = 0,
		PLAY,
		LEVELS,
		SURVIVAL,
		//--
		NUM_STATES
	}
	
	void Awake()
	{
		Init_StateMachine((byte)STATES.NUM_STATES,(byte)STATES.MAIN);
	}
	
	protected override void Setup_States()
	{
	}
}
