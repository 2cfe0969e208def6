/*
 * Plays whole levels through the game controller, checking the HUD, pause menu, confirm and alert
 * dialogs, pad-loss panel, bonus pickups, death slow motion, survival end screen and combat music.
 * Level resets the world, loads a scene and runs one frame before returning the controller's
 * instance. Tap and Key come from Program, and Back and Pad are thin wrappers over Key. Long waits
 * such as Run(70) come before checks on a newly loaded level.
 */
using Drakkar;
using UnityEngine;
using Xunit;
using static Program;

public class GameTests
{
	static Game_SC Level(string name = "Level1")
	{
		Fresh.World();
		Host.Load(name);
		Host.Run();
		return Game_SC.instance;
	}
	
	static void Back() { Key(KeyCode.Escape); }
	
	// PS3: 6 down, 14 confirm
	static void Pad(int button) { Key("joystick button " + button); }
	
	static bool Shown(string gui)
	{
		return D_DrakkarGUI.Table[gui].gameObject.activeSelf;
	}
	
	static bool Paused()
	{
		// Paused requires all three at once: the pause flag, a time scale of 0 and the pause panel
		// on screen.
		return DrakkarTime.Pause && Time.timeScale == 0 && Shown("GUI_Pause");
	}
	
	[Fact]
	public void HudBonusTrailAndPauseByBack()
	{
		Game_SC g = Level();
		Assert.Same(D_DrakkarGUI.MainGUI.GetSprite("CoinTarget"), g.s_CoinTarget);
		Assert.Same(D_DrakkarGUI.MainGUI.GetSprite("LB"), g.s_LB);
		Assert.True(MusicManager.instance.audio.isPlaying);
		
		// The trail flies for 0.5 s, and 32 frames later the coin is counted and the target is
		// scaled up.
		Levels.Obj("Coin", new Vector3(2, 1, 0)).AddComponent<GUITrail>().FlyTo(g.s_CoinTarget, 0.5f, BONUS_TYPE.COIN);
		Host.Run(32);
		Assert.Equal(1, Player.SaveGame.Coins);
		Assert.True(g.s_CoinTarget.scale.x > 1);
		
		// Back on a playing level pauses, and Resume undoes every part, returning the state to
		// PLAYING.
		Back();
		Assert.True(Paused());
		Tap("GUI_Pause", "Resume");
		Assert.False(DrakkarTime.Pause);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("GUI_Pause"));
		Assert.Equal((byte)GAMEPLAY_STATE.PLAYING, g.current_state);
	}
	
	[Fact]
	public void ConfirmAnswersNoByButtonOrBackAndAlertYesByBack()
	{
		Game_SC g = Level();
		Back();
		Tap("GUI_Pause", "Menu");
		Assert.True(Shown("Confirm_GUI"));
		// Menu opens the confirm and No closes it; Back also dismisses it and leaves the game
		// paused.
		Tap("Confirm_GUI", "No");
		Assert.False(Shown("Confirm_GUI"));
		Tap("GUI_Pause", "Menu");
		Back();
		Assert.False(Confirm_SC.visible);
		Assert.True(Paused());
		
		// An alert stays up when No is tapped; Back answers it with Menu_YES and restores time, so
		// the menu loads 70 frames later.
		Confirm_SC.ShowAlert("Pad lost", g, "Menu_YES");
		Tap("Confirm_GUI", "No");
		Assert.True(Confirm_SC.visible);
		Back();
		Assert.False(Shown("Confirm_GUI"));
		Assert.Equal(1, Time.timeScale);
		Host.Run(70);
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}
	
	[Fact]
	public void PadLostPanelHidesByPadContinueOrJoyYes()
	{
		Game_SC g = Level();
		// Joy_NO shows the panel and stops gameplay; Continue, a Joy_YES message, or a pad
		// appearing by the next frame each hide it.
		g.Get_Msg("Joy_NO", null);
		Assert.True(Shown("Joy_NO_GUI"));
		Assert.False(Game_SC.GameplayOn);
		Tap("Joy_NO_GUI", "Continue");
		Assert.False(Shown("Joy_NO_GUI"));
		Assert.True(Game_SC.GameplayOn);
		
		g.Get_Msg("Joy_NO", null);
		g.Get_Msg("Joy_YES", null);
		Assert.False(Shown("Joy_NO_GUI"));
		
		g.Get_Msg("Joy_NO", null);
		DrakkarJoypad.JoyPad = true;
		Host.Run();
		Assert.False(Shown("Joy_NO_GUI"));
	}
	
	[Fact]
	public void PauseMessageAchievementsPadRestartAndAppPauseAudio()
	{
		Game_SC g = Level();
		// Once the level has settled, an app pause mutes the music at once and resuming unmutes
		// it, and the next frame shows the pause menu.
		Host.Run(70);
		AudioSource music = MusicManager.instance.audio;
		g.gameObject.SendMessage("OnApplicationPause", true);
		Assert.Equal(0, music.volume);
		g.gameObject.SendMessage("OnApplicationPause", false);
		Assert.Equal(1, music.volume);
		Host.Run();
		Assert.True(Paused());
		
		// Achievements replaces the pause panel; Back closes the view, and 20 frames later the
		// pause menu is back.
		Tap("GUI_Pause", "Achievements");
		Assert.True(AchieView.Open);
		Assert.False(Shown("GUI_Pause"));
		Back();
		Host.Run(20);
		Assert.True(Paused());
		Assert.False(AchieView.Open);
		
		// With a PS3 pad connected, down then confirm picks Restart, which unpauses and, 70 frames
		// on, brings a new controller.
		Host.Joysticks("Sony PLAYSTATION(R)3 Controller");
		Host.Run(70);
		Pad(6);
		Pad(14);
		Assert.Equal(1, Time.timeScale);
		Assert.False(DrakkarTime.Pause);
		Host.Run(70);
		Assert.NotSame(g, Game_SC.instance);
	}
	
	[Fact]
	public void BonusesHealCappedArmAndFillTraps()
	{
		Game_SC g = Level();
		PuppetProperties p = Charlie_SC.instance.Properties;
		// Health++ heals from 80 but caps at 100 and starts the health pulse.
		p.CurrentEnergy = 80;
		g.Get_Msg("Health++", null);
		Assert.Equal(100, p.CurrentEnergy);
		Assert.True(g.healthPulse > 0);
		
		SaveGameData s = Player.SaveGame;
		// The Uzi lands at gun index 1 with 40 rounds, is put in weapon slot 1 and is named in the
		// notice.
		g.Get_Msg("Add_Uzi", null);
		g.Get_Msg("Gun++", null);
		Assert.True(s.GunsInfo[1].Possessed);
		Assert.Equal(1, s.WeaponSlots[1]);
		Assert.Equal(40, s.GunsInfo[1].Ammo);
		Assert.True(Charlie_SC.instance.WeaponGUIControl.ItemsPresent[1]);
		Assert.Equal("Uzi", g.s_WeaponNotify.text);
		
		// Two Mine++ put mine index 3 in trap slot 0 with 6 rounds; the second pickup does not
		// take another slot, so the drawer shows one trap.
		g.Get_Msg("Mine++", null);
		g.Get_Msg("Mine++", null);
		Assert.Equal(new[] { 3, -1, -1 }, s.TrapSlots);
		Assert.Equal(6, s.TrapsInfo[3].Ammo);
		Assert.Equal(1, Charlie_SC.instance.TrapGUIControl.ItemsNumber);
		Assert.Equal("Mine", g.s_WeaponNotify.text);
	}
	
	[Fact]
	public void DeathSlowMotionRestoresThePhysicsStep()
	{
		Level();
		// A lethal hit drops the physics step to 0.003 for slow motion, and 90 frames later it is
		// back to 0.02.
		new Damage { BaseDamage = 1000 }.SendHit(Charlie_SC.instance, null, null);
		Assert.Equal(0.003f, Time.fixedDeltaTime);
		Host.Run(90);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
	}
	
	[Fact]
	public void SurvivalEndRetriesOrGoesToTheMenu()
	{
		Game_SC g = Level("Survival");
		// survDead shows the end screen; Retry reloads the level with a new controller, and Menu
		// goes to the main menu.
		g.Get_Msg("survDead", null);
		Assert.True(Shown("SurvivalEnd_GUI"));
		Tap("SurvivalEnd_GUI", "Retry");
		Host.Run(70);
		Assert.NotSame(g, Game_SC.instance);
		Assert.False(Shown("SurvivalEnd_GUI"));
		
		Game_SC.instance.Get_Msg("survDead", null);
		Tap("SurvivalEnd_GUI", "Menu");
		Host.Run(70);
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}
	
	[Fact]
	public void HudFollowsCombatComboKeyAndHealth()
	{
		Game_SC g = Level();
		Host.Run(70);
		// One combat notification switches to the Combat clip; with none left, CombatEnd plays
		// within 160 frames and Music returns within 200 more.
		Player.CombatNotifications = 1;
		Host.Run();
		Assert.True(Player.InCombat);
		Assert.Equal("Combat", MusicManager.instance.audio.clip.name);
		Player.CombatNotifications = 0;
		Host.Run(160);
		Assert.False(Player.InCombat);
		Assert.Equal("CombatEnd", MusicManager.instance.audio.clip.name);
		Host.Run(200);
		Assert.Equal("Music", MusicManager.instance.audio.clip.name);
		
		// Two combos in a row show x2, record MaxCombo 2 and set the first combo achievement.
		g.TryCombo(Charlie_SC.instance._transform);
		g.TryCombo(Charlie_SC.instance._transform);
		Assert.Equal("x2", g.s_Combo.text);
		Assert.Equal(2, Player.SaveGame.MaxCombo);
		Assert.True(Achievements.achievements[(int)ACHIEVEMENTS.MAX_COMBO_1]);
		Host.Run();
		Assert.True(g.s_Combo.enable);
		
		// Within 120 frames the HUD shows the key, sizes the energy bar to about half for 50
		// energy, and hides the combo.
		Charlie_SC.instance.CurrentKey = "Red";
		Charlie_SC.instance.Properties.CurrentEnergy = 50;
		Host.Run(120);
		Assert.True(g.s_Key.enable);
		Assert.InRange(g.s_EnergyBar.scale.x, 0.45f, 0.55f);
		Assert.False(g.s_Combo.enable);
	}
	
	[Fact]
	public void ALoneEnergyWeaponIsUsedAndPickedFromTheDrawer()
	{
		Game_SC g = Level();
		g.Get_Msg("Add_Shock", null);
		int ammo = Player.SaveGame.EnergyInfo[0].Ammo;
		// Holding the pointer at (640, 684) for two frames and releasing fires the lone energy
		// weapon once; tapping the drawer then makes energy the current type.
		Host.Pointer(true, 640, 684);
		Host.Run(2);
		Host.Pointer(false, 640, 684);
		Host.Run(1);
		Assert.Equal(ammo - 1, Player.SaveGame.EnergyInfo[0].Ammo);
		Tap("MainGUI", "WeaponDrawer");
		Assert.Equal(WeaponType.ENERGY, Charlie_SC.instance.Weapons.CurrentWeaponType);
	}
}
