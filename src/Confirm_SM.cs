using Drakkar;

/// <summary>
/// Only the SHOW state consumes input; INIT just caches sprites and jumps to SHOW.
/// </summary>
public class Confirm_SM : StateMachine<Confirm_SC>
{
	#region States
	public enum STATES
	{
		//Escribe abajo los nombres de tus estados
		INIT = 0,
		SHOW,
		
		NUM_STATES
	};
	#endregion

	public STATES InitialState;

	void Awake()	{
		// Depth 90 keeps the dialog camera drawn over lower-depth cameras.
		GetComponent<UnityEngine.Camera>().depth = 90;
		// Set here in Awake so static Show calls work before OnEnable runs.
		Confirm_SC.confirmGUI = GetComponent<DrakkarGUI>();
		Init_StateMachine((byte)STATES.NUM_STATES, (byte)InitialState);  //Avisa a la maquina de estados cuantos estados existen y que estado es el inicial
	}

	protected override void Setup_States()
	{
		#region INIT State
		Edit_State((byte)STATES.INIT); //Accede a los ajustes del estado

		Set_State_Event(SM_STATE_EVENT.ON_ENTER, Init_StateEnter);  //Función que se ejecuta al entrar/cambiar a este estado
		#endregion

		#region SHOW State
		Edit_State((byte)STATES.SHOW); //Accede a los ajustes del estado

		Set_State_Event(SM_STATE_EVENT.ON_ENTER, Show_StateEnter); //Función que se ejecuta al entrar/cambiar a este estado
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE, Show_StateUpdate); //Función que se ejecuta cada frame
		#endregion
	}

	void Init_StateEnter()	{
		Confirm_SC.s_Text = Confirm_SC.confirmGUI.GetSprite("Title");
		Confirm_SC.s_Yes = Confirm_SC.confirmGUI.GetSprite("Yes");
		Confirm_SC.s_No = Confirm_SC.confirmGUI.GetSprite("No");

		// The sprite and audio setup below still runs after switching state, within this same
		// call.
		Change_State((byte)STATES.SHOW);

		// Yes and no sprite states follow alert, so they are fixed to the alert value seen on
		// first entry.
		Confirm_SC.s_Yes.SetState(Confirm_SC.alert);
		Confirm_SC.s_No.SetState(Confirm_SC.alert);
		sc.Audio = new AudioManager(sc.gameObject, 1);
	}

	void Show_StateEnter()	{

	}

	void Show_StateUpdate()	{
		// The driver is handed over only when input needs one; otherwise it is cleared so other
		// screens get no stray focus.
		if(DrakkarInput.NeedsGUIDriver())	{
			DrakkarInput.SetGUIDriver(sc.Confirm);
			DrakkarInput.GUIDriver_Up_Down(sc.Confirm);
		}
		else	{
			DrakkarInput.SetGUIDriver(null);
		}
		// In alert mode back also answers with Yes_MSG, because there is no no button.
		if(DrakkarInput.Button(Confirm_SC.s_Yes, 1+Confirm_SC.alert, Confirm_SC.alert) || (Confirm_SC.alert > 0 && (DrakkarInput.GetBack() || DrakkarJoypad.GetBack())))	{
			if (Charlie_SC.instance)
				Charlie_SC.instance._audioM.PlaySound(Game_SC.instance.Sounds.GUIButton, 0);
			Confirm_SC.parent.Get_Msg(Confirm_SC.Yes_MSG, sc);
			Confirm_SC.visible = false;
			Confirm_SC.answered = UnityEngine.Time.frameCount;
			Confirm_SC.confirmGUI.Hide();
			DrakkarInput.SetGUIDriver(null);
		}
		// No and back are checked only in two-button mode; back then always answers "NO".
		if(Confirm_SC.alert == 0)	{
			if(DrakkarInput.Button(Confirm_SC.s_No, Confirm_SC.alert+1, Confirm_SC.alert) || DrakkarInput.GetBack() || DrakkarJoypad.GetBack())	{
				if (Charlie_SC.instance)
					Charlie_SC.instance._audioM.PlaySound(Game_SC.instance.Sounds.GUIBack, 0);
				// The owner receives the literal "NO", so it must not use "NO" as its own Yes_MSG.
				Confirm_SC.parent.Get_Msg("NO", sc);
				Confirm_SC.visible = false;
				Confirm_SC.answered = UnityEngine.Time.frameCount;
				Confirm_SC.confirmGUI.Hide();
				DrakkarInput.SetGUIDriver(null);
			}
		}
	}
}
