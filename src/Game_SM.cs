/*
 * Drives gameplay through the playing, paused and survival-end states on the Game_SC controller.
 * INITIALIZE looks up the HUD sprites and the pause and survival menus, records the physics step
 * and starts the music. Pickup messages change coins, health, ammo and owned weapons or traps in
 * the save data. A pause comes by message or from HandlePause while gameplay is on, and Pressed
 * reads the pause and end menus each frame.
 */
using UnityEngine;
using Drakkar;

public enum GAMEPLAY_STATE
{
	PLAYING = 0,
	PAUSING,
	SURVIVAL_END,
	//--
	NUM_STATES
}

public class Game_SM : StateMachine<Game_SC>
{
	// Weapon and trap pickups, in BONUS_TYPE order from BASEBALL_BAT
	static readonly string[] Adds = { "Add_Bat", "Add_Knife", "Add_Katana", "Add_Axe", "Add_LSword", "Add_Pistol", "Add_Uzi", "Add_Shotgun", "Add_Bazooka", "Add_Shock", "Add_Plasma", "Add_Laser", "Add_Dark", "Leghold++", "Saw++", "Freeze++", "Mine++", "Vamp++", "AirStrike++", "Laser++" };
	
	void Awake()
	{
		// The machine is built in Awake so that Start can run FirstBoot as the INITIALIZE handler.
		Init_StateMachine((byte)GAMEPLAY_STATE.NUM_STATES,(byte)GAMEPLAY_STATE.PLAYING);
	}
	
	protected override void Setup_States()
	{
		Set_Event(SM_MACHINE_EVENT.INITIALIZE,FirstBoot);
		
		Register_Msg("Coin++",()=>
		{
			Player.SaveGame.Coins++;
			sc.coinPulse = Game_SC.ICONS_PULSE_SIZE;
		});
		Register_Msg("Health++",()=>
		{
			PuppetProperties p = Charlie_SC.instance.Properties;
			// Healing is capped at Energy: with 95 of 100 and a bonus of 10, the result is 100.
			p.CurrentEnergy = Mathf.Min(p.CurrentEnergy + Game_SC.HEALTH_BONUS_HEALING,p.Energy);
			sc.healthPulse = Game_SC.ICONS_PULSE_SIZE;
		});
		Register_Msg("Gun++",()=>
		{
			int g = Player.SaveGame.WeaponSlots[1];
			// A negative slot means no gun is equipped, and the message then does nothing.
			if(g >= 0) Player.SaveGame.GunsInfo[g].Ammo += Charlie_SC.instance.Weapons.Guns[g].DefaultAmmo;
		});
		Register_Msg("Energy++",()=>
		{
			int e = Player.SaveGame.WeaponSlots[2];
			if(e >= 0) Player.SaveGame.EnergyInfo[e].Ammo += Charlie_SC.instance.Weapons.Energy[e].DefaultAmmo;
		});
		for(int i = 0; i < Adds.Length; i++)
		{
			// Entry i maps to the enum value i past BASEBALL_BAT, so Adds must follow the enum's
			// order; b is declared inside the loop so each lambda keeps its own value.
			BONUS_TYPE b = BONUS_TYPE.BASEBALL_BAT + i;
			Register_Msg(Adds[i],()=>{ Add(b); });
		}
		
		Register_Msg("Joy_NO",()=>{ (D_DrakkarGUI.Table["Joy_NO_GUI"] as DrakkarGUI).Show(); });
		Register_Msg("Joy_YES",()=>{ D_DrakkarGUI.Hide("Joy_NO_GUI"); });
		Register_Msg("survDead",()=>{ Change_State((byte)GAMEPLAY_STATE.SURVIVAL_END); });
		
		// PLAYING
		Edit_State((byte)GAMEPLAY_STATE.PLAYING);
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Playing_StateUpdate);
		// Paused at the next frame: the application's resume (answered only while PLAYING) comes
		// first and restores the audio
		Register_State_Msg("pause",()=>{ if(Game_SC.GameplayOn) Set_Timer_ChangeState(0,(byte)GAMEPLAY_STATE.PAUSING); });
		
		// PAUSING
		Edit_State((byte)GAMEPLAY_STATE.PAUSING);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,Pausing_StateEnter);
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Pausing_StateUpdate);
		Set_State_Event(SM_STATE_EVENT.ON_EXIT,Unpause);
		// Brings the pause menu back, since menu option 2 hid it.
		Register_State_Msg("CloseAchievements",()=>{ sc.g_Pause.Show(); });
		Register_State_Msg("Menu_YES",()=>
		{
			// Time is restored directly before the menu load rather than through ON_EXIT.
			Unpause();
			NewLevel.GoToMainMenu();
		});
		
		// SURVIVAL_END
		Edit_State((byte)GAMEPLAY_STATE.SURVIVAL_END);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,()=>
		{
			Game_SC.GameplayOn = false;
			sc.SurvivalResume.gui.Show();
		});
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE,SurvivalEnd_StateUpdate);
	}
	
	void FirstBoot()
	{
		sc.s_Pause = S("Pause");
		sc.s_CoinTarget = S("CoinTarget");
		sc.s_HealthTarget = S("HealthTarget");
		sc.s_WeaponTarget = S("WeaponTarget");
		sc.s_TrapTarget = S("TrapTarget");
		sc.s_Key = S("Key");
		sc.s_EnergyBar = S("EnergyBar");
		sc.s_EnergyCap = S("EnergyCap");
		sc.s_Combo = S("Combo");
		sc.s_Fumetto = S("Fumetto");
		sc.s_NoKey = S("NoKey");
		sc.s_UseKey = S("UseKey");
		sc.s_Title = S("Title");
		sc.s_WeaponNotify = S("WeaponNotify");
		sc.s_LS = S("LS");
		sc.s_RS = S("RS");
		sc.s_A = S("A");
		sc.s_B = S("B");
		sc.s_X = S("X");
		sc.s_Y = S("Y");
		sc.s_RB = S("RB");
		sc.s_LB = S("LB");
		sc.HideGearBalloon();
		sc.s_WeaponNotify.SetEnable(false);
		
		// Charlie's death slow motion puts the physics step back to this one
		sc.fixedTime = Time.fixedDeltaTime;
		
		sc.g_Pause = D_DrakkarGUI.Table["GUI_Pause"] as DrakkarGUI;
		// The four sprites listed from Resume in the layout file become the menu elements, and
		// their order gives the indices that Pausing_StateUpdate switches on.
		sc.Pause.AssumeSprites(sc.g_Pause.GetSpriteArray("Resume",4));
		sc.Pause.SetSound(sc._audioM,sc.Sounds.GUIButton);
		// Retry comes first, so index 0 reloads the level and index 1 goes to the main menu.
		sc.SurvivalResume.AssumeSprites(D_DrakkarGUI.Table["SurvivalEnd_GUI"].GetSpriteArray("Retry",2));
		sc.SurvivalResume.SetSound(sc._audioM,sc.Sounds.GUIButton);
		
		MusicManager.PlayMusic();
	}
	
	static Sprite S(string name)
	{
		return D_DrakkarGUI.MainGUI.GetSprite(name);
	}
	
	void Playing_StateUpdate()
	{
		sc.HandleIconsPulse();
		sc.HandleCharliePossessesKey();
		sc.HandleCombatNotification();
		// PingPong sweeps from 0 to 1 and back every two seconds.
		Game_SC.sIll_Pulse = Mathf.PingPong(Time.time,1f);
		// No pause while gameplay is off (the level end, a lost pad), here and by "pause"
		if(Game_SC.GameplayOn) sc.HandlePause();
	}
	
	void Pausing_StateEnter()
	{
		DrakkarTime.Pause = true;
		// Stops both DrakkarTime's game time and Unity's scaled time, while the menus animate on
		// unscaled GUI time.
		Time.timeScale = 0;
		sc.Pause.CurrentElement = 0;
		sc.g_Pause.Show();
	}
	
	void Pausing_StateUpdate()
	{
		switch(Pressed(sc.Pause))
		{
		case 0:
			// Leaving PAUSING runs Unpause through ON_EXIT.
			Change_State((byte)GAMEPLAY_STATE.PLAYING);
			break;
		case 1:
			// This path stays in PAUSING, so Unpause runs here directly.
			Unpause();
			NewLevel.ReloadLevel();
			break;
		case 2:
			sc.g_Pause.Hide();
			AchieView.Show(sc);
			break;
		case 3:
			Confirm_SC.Show("Quit to the main menu?",sc,"Menu_YES");
			break;
		}
	}
	
	// Time runs again; the menu is hidden (also before a load leaves the level)
	void Unpause()
	{
		DrakkarTime.Pause = false;
		Time.timeScale = 1;
		sc.g_Pause.Hide();
		// Clearing the driver stops a pad's Confirm from pressing the menu's buttons once it is
		// closed.
		DrakkarInput.SetGUIDriver(null);
	}
	
	void SurvivalEnd_StateUpdate()
	{
		int p = Pressed(sc.SurvivalResume);
		if(p < 0) return;
		sc.SurvivalResume.gui.Hide();
		if(p == 0) NewLevel.ReloadLevel();
		else NewLevel.GoToMainMenu();
	}
	
	// The element of d pressed by touch or pad this frame, else -1
	int Pressed(GUIDriver d)
	{
		// No input is taken while a confirmation or the achievements view is open.
		if(Confirm_SC.Busy || AchieView.Open) return -1;
		
		if(DrakkarInput.NeedsGUIDriver())
		{
			// With a pad, the driver becomes active and up or down moves its selection before the
			// buttons are tested; without one it is cleared, so only the pointer counts.
			DrakkarInput.SetGUIDriver(d);
			DrakkarInput.GUIDriver_Up_Down(d);
		}
		else DrakkarInput.SetGUIDriver(null);
		
		for(int i = 0; i < d.elements.Length; i++)
			if(DrakkarInput.Button(d.elements[i],1,0))
			{
				sc._audioM.PlaySound(sc.Sounds.GUIButton);
				return i;
			}
		return -1;
	}
	
	// A weapon or trap picked up: owned, its ammo added, put in its slot and its drawer, announced
	void Add(BONUS_TYPE b)
	{
		SaveGameData s = Player.SaveGame;
		CharlieWeapons w = Charlie_SC.instance.Weapons;
		int i;
		// Ranges are tested from the highest enum group down: traps, then energy weapons, guns,
		// and finally cutting weapons.
		if(b >= BONUS_TYPE.LEGHOLD)
		{
			i = b - BONUS_TYPE.LEGHOLD;
			ItemDrawerControl d = Charlie_SC.instance.TrapGUIControl;
			// A trap already in a slot keeps it; otherwise it takes the first empty slot (-1), and
			// when none is free it replaces the drawer's selected slot.
			int slot = System.Array.IndexOf(s.TrapSlots,i);
			if(slot < 0) slot = System.Array.IndexOf(s.TrapSlots,-1);
			if(slot < 0) slot = d.Selected;
			s.TrapSlots[slot] = i;
			Own(s.TrapsInfo[i],w.Traps[i].DefaultAmmo,d,slot,Player.TrapsNumber());
		}
		else if(b >= BONUS_TYPE.ENERGY_SHOCK)
		{
			i = b - BONUS_TYPE.ENERGY_SHOCK;
			Arm(s.EnergyInfo[i],w.Energy[i].DefaultAmmo,WeaponType.ENERGY,i);
		}
		else if(b >= BONUS_TYPE.PISTOL)
		{
			i = b - BONUS_TYPE.PISTOL;
			Arm(s.GunsInfo[i],w.Guns[i].DefaultAmmo,WeaponType.GUN,i);
		}
		else Arm(s.WeaponsInfo[b - BONUS_TYPE.BASEBALL_BAT],0,WeaponType.CUT,b - BONUS_TYPE.BASEBALL_BAT);
		sc.WeaponNames(b.ToString());
	}
	
	static void Arm(WeaponInfo info, int ammo, WeaponType type, int i)
	{
		SaveGameData s = Player.SaveGame;
		s.WeaponSlots[(int)type] = i;
		// A ranged weapon is the ranged type while the remembered one's slot is empty
		if(type != WeaponType.CUT && s.WeaponSlots[(int)s.lastShootableType] < 0) s.lastShootableType = type;
		Own(info,ammo,Charlie_SC.instance.WeaponGUIControl,(int)type,Player.WeaponsNumber());
	}
	
	static void Own(WeaponInfo info, int ammo, ItemDrawerControl d, int slot, int count)
	{
		// Ammo is added, so a second pickup stacks: a pistol holding 5 rounds with a default of 10
		// ends at 15.
		info.Possessed = true;
		info.Ammo += ammo;
		d.ItemsPresent[slot] = true;
		d.ItemsNumber = count;
	}
}
