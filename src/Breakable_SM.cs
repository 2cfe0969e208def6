using UnityEngine;
using Drakkar;

public class Breakable_SM : StateMachine<Breakable_SC>
{
	public enum STATES
	{
		INIT = 0,
		//--
		NUM_STATES
	}
	
	public STATES InitialState;
	
	void Awake()
	{
		Init_StateMachine((byte)STATES.NUM_STATES,(byte)InitialState);
	}
	
	protected override void Setup_States()
	{
	}
}
