using UnityEngine;
using Drakkar;

public static class StateID
{
	public const byte Hidden = 0, Visible = 1;
}

public class Resume_SM : StateMachine<Resume_SC>
{
	void Awake()
	{
		Init_StateMachine(2,StateID.Hidden);
	}
	
	protected override void Setup_States()
	{
	}
}
