/*
 * Runs the main menu as a state machine over four screens: main, play, level list and survival.
 * Each state shows its GUI on enter, reads its buttons every frame through Pressed and hides the
 * GUI on exit. The first boot loads the saved game and starts controller detection, going straight
 * to the level list when MainMenu_SC.menu is 1. Quitting and erasing the save go through a
 * Confirm_SC dialog that names the QUIT or NEW message registered here.
 */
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
		Set_Event(SM_MACHINE_EVENT.INITIALIZE,FirstBoot);
		// These are the messages named in the Confirm_SC.Show calls below. NEW replaces the whole
		// save with a fresh SaveGameData and writes it to PlayerPrefs at once.
		Register_Msg("QUIT",()=>
		{
			Application.Quit();
		});
		Register_Msg("NEW",()=>
		{
			Player.SaveGame = new SaveGameData();
			Player.Save();
		});
		
		// MAIN
		Edit_State((byte)STATES.MAIN);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,()=>{ Open("GUI_Menu"); });
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Main_StateUpdate);
		Set_State_Event(SM_STATE_EVENT.ON_EXIT,()=>{ D_DrakkarGUI.Hide("GUI_Menu"); });
		// Choosing achievements hides this GUI without leaving MAIN, so the menu is reopened here
		// when that view closes.
		Register_State_Msg("CloseAchievements",()=>{ Open("GUI_Menu"); });
		
		// PLAY
		Edit_State((byte)STATES.PLAY);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,()=>{ Open("GUI_Play"); });
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Play_StateUpdate);
		Set_State_Event(SM_STATE_EVENT.ON_EXIT,()=>{ D_DrakkarGUI.Hide("GUI_Play"); });
		
		// LEVELS
		Edit_State((byte)STATES.LEVELS);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,Levels_StateEnter);
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Levels_StateUpdate);
		Set_State_Event(SM_STATE_EVENT.ON_EXIT,()=>{ D_DrakkarGUI.Hide("GUI_Levels"); });
		
		// SURVIVAL
		Edit_State((byte)STATES.SURVIVAL);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,()=>{ Open("GUI_Survival"); });
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Survival_StateUpdate);
		Set_State_Event(SM_STATE_EVENT.ON_EXIT,()=>{ D_DrakkarGUI.Hide("GUI_Survival"); });
	}
	
	void FirstBoot()
	{
		sc.GUI_Setup();
		Player.Load();
		// Pads are found and lost here too, as in a level (Game_SC)
		Moga_Input.RegisterMogaController();
		DrakkarJoypad.StartCheckingForController(sc);
		
		// Back from a level to its list (NewLevel.GoToLevelSelect)
		if(MainMenu_SC.menu == 1)
		{
			MainMenu_SC.menu = 0;
			Change_State((byte)STATES.LEVELS);
		}
	}
	
	void Main_StateUpdate()
	{
		// Back is mapped to element 3, so a back press asks to quit.
		switch(Pressed(sc.Main,3))
		{
		case 0:
			Change_State((byte)STATES.PLAY);
			break;
		case 1:
			D_DrakkarGUI.Hide("GUI_Menu");
			AchieView.Show(sc);
			break;
		case 2:
			Player.ShowLeaderboard();
			break;
		case 3:
			Confirm_SC.Show("Quit the game?",sc,"QUIT");
			break;
		}
	}
	
	void Play_StateUpdate()
	{
		// Back is element 3, which returns to MAIN.
		switch(Pressed(sc.Play,3))
		{
		case 0:
			Change_State((byte)STATES.LEVELS);
			break;
		case 1:
			Change_State((byte)STATES.SURVIVAL);
			break;
		case 2:
			Confirm_SC.Show("Erase the saved game?",sc,"NEW");
			break;
		case 3:
			Change_State((byte)STATES.MAIN);
			break;
		}
	}
	
	void Levels_StateEnter()
	{
		Open("GUI_Levels");
		// Button i is enabled only when i < LevelsUnlocked, so with LevelsUnlocked = 1 only button
		// 0 works. A medal shows only once earned, with its state set to the medal value.
		for(int i = 0; i < 10; i++)
		{
			sc.LevelButtons[i].SetEnableButton(i < Player.SaveGame.LevelsUnlocked);
			sc.LevelMedals[i].SetEnable(Player.SaveGame.Medals[i] > 0);
			sc.LevelMedals[i].SetState(Player.SaveGame.Medals[i]);
		}
	}
	
	void Levels_StateUpdate()
	{
		// Element 0 is back, and any other element i loads scene "Level" + i; for example, element
		// 3 loads Level3.
		int i = Pressed(sc.Levels,0);
		if(i == 0) Change_State((byte)STATES.PLAY);
		else if(i > 0) Load(ePlayerMode.SAVE,"Level" + i);
	}
	
	void Survival_StateUpdate()
	{
		int i = Pressed(sc.Survival,0);
		if(i == 0) Change_State((byte)STATES.PLAY);
		else if(i > 0) Load(ePlayerMode.SURVIVAL,"Survival");
	}
	
	void Load(ePlayerMode mode, string level)
	{
		Player.GameMode = mode;
		Application.LoadLevel(level);
	}
	
	static void Open(string gui)
	{
		(D_DrakkarGUI.Table[gui] as DrakkarGUI).Show();
	}
	
	// The element of d pressed by touch or pad this frame (back presses element back), else -1
	int Pressed(GUIDriver d, int back)
	{
		// While a confirm dialog or the achievements view is up, nothing here reacts, not even
		// back.
		if(Confirm_SC.Busy || AchieView.Open) return -1;
		
		if(DrakkarInput.NeedsGUIDriver())
		{
			DrakkarInput.SetGUIDriver(d);
			DrakkarInput.GUIDriver_Up_Down(d);
		}
		else DrakkarInput.SetGUIDriver(null);
		
		int p = -1;
		// If several elements report a press, the last index wins, and back below overrides them
		// all.
		for(int i = 0; i < d.elements.Length; i++)
			if(DrakkarInput.Button(d.elements[i],1,0)) p = i;
		
		if(DrakkarInput.GetBack() || DrakkarJoypad.GetBack()) p = back;
		
		if(p == back) sc.PlayBack();
		else if(p >= 0) sc.PlayButton();
		return p;
	}
}
