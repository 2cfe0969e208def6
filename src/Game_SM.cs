using UnityEngine;
using Drakkar;

public enum GAMEPLAY_STATE
{
	PLAYING = 0,
	PAUSING,
	//--
	NUM_STATES
}

public class Game_SM : StateMachine<Game_SC>
{
	void Awake()
	{
		Init_StateMachine((byte)GAMEPLAY_STATE.NUM_STATES,(byte)GAMEPLAY_STATE.PLAYING);
	}
	
	protected override void Setup_States()
	{
	}
}
