using Drakkar;

public class FlyingPlatform_SM : StateMachine<FlyingPlatform_SC>
{
	#region States
	public enum STATES
	{
		//Escribe abajo los nombres de tus estados
		STILL,
		TO_END,
		TO_START,
		
		NUM_STATES
	};
	#endregion

	public STATES InitialState;
	
	void Awake()	
	{
		Init_StateMachine((byte)STATES.NUM_STATES, (byte)InitialState);  //Avisa a la maquina de estados cuantos estados existen y que estado es el inicial
	}
	
	protected override void Setup_States()
	{
		// Endpoints are read on the first frame, so Start and End must be assigned by then.
		Set_Event(SM_MACHINE_EVENT.FIRST_FRAME, FirstBoot);
		
		#region STILL State
		Edit_State((byte)STATES.STILL); //Accede a los ajustes del estado
		Set_State_Event(SM_STATE_EVENT.ON_ENTER, Still_StateEnter);

		// Only STILL listens for "on"; a moving platform ignores it.
		Register_State_Msg("on", ()=>	Change_State(sc.prev_state == (byte)STATES.TO_END ? (byte)STATES.TO_START : (byte)STATES.TO_END));		//Manda la orden de ir al otro extremo
		#endregion
		
		#region TO_END State
		Edit_State((byte)STATES.TO_END); //Accede a los ajustes del estado

		Set_State_Event(SM_STATE_EVENT.ON_ENTER, To_End_StateEnter);
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE, To_End_StateUpdate);
		#endregion
		
		#region TO_START State
		Edit_State((byte)STATES.TO_START); //Accede a los ajustes del estado

		Set_State_Event(SM_STATE_EVENT.ON_ENTER, To_Start_StateEnter);
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE, To_Start_StateUpdate);
		#endregion
	}
	
	void FirstBoot()
	{
		if(sc.StartStill)	Change_State((byte)STATES.STILL);
		else							Change_State((byte)STATES.TO_END);
		
		sc.start = sc.Start.position;
		sc.end = sc.End.position;
	}
	
	void Still_StateEnter()	
	{
		sc._rigidbody.velocity = UnityEngine.Vector3.zero;
	}
	
	
	#region TO_END State
	void To_End_StateEnter()	
	{
		sc.TrailLength = 0f;
		sc._audioM.PlaySound(sc.Sound);
	}
	
	void To_End_StateUpdate()
	{
		// Ease is sampled with t from 0 to 1; e.g. Speed 2 and TrailLength 0.5 give t 0.25.
		MoveToEnd(sc.Ease.Evaluate(sc.TrailLength/sc.Speed));

		sc.TrailLength += UnityEngine.Time.deltaTime;

		if(sc.TrailLength >= sc.Speed)	{
			// Snaps to the exact end because the last frame's t is below 1 before overshooting.
			MoveToEnd(1f);			//Lo recoloco justo en la posición final correcta
			MovedToEnd(1f);
		}
	}
	
	void MoveToEnd(float t)	{
		sc._transform.position = UnityEngine.Vector3.Lerp(sc.start, sc.end, t);
	}

	void MovedToEnd(float t)	//t= porcentaje en tiempo con el que efectivamente, he llegado al final
	{
		// With Once set, the platform stops after one leg and needs "on" to go again.
		if(sc.Once)	Change_State((byte)STATES.STILL);
		else				Change_State((byte)STATES.TO_START);
	}
	#endregion

	#region TO_START State
	void To_Start_StateEnter()	
	{
		// No sound here, so it plays only on the leg toward End.
		sc.TrailLength = 0f;
	}

	void To_Start_StateUpdate()
	{
		MoveToStart(sc.Ease.Evaluate(sc.TrailLength/sc.Speed));

		sc.TrailLength += UnityEngine.Time.deltaTime;

		if(sc.TrailLength >= sc.Speed)	{
			MoveToStart(1f);			//Lo recoloco justo en la posición final correcta
			MovedToStart(1f);
		}
	}

	void MoveToStart(float t)	{
		sc._transform.position = UnityEngine.Vector3.Lerp(sc.end, sc.start, t);
	}

	void MovedToStart(float t)	//t= porcentaje en tiempo con el que efectivamente, he llegado al final
	{
		if(sc.Once)	Change_State((byte)STATES.STILL);
		else				Change_State((byte)STATES.TO_END);
	}
	#endregion
}
