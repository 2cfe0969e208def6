/*
 * Drives the main menu and level flow: starting story by pad and survival by touch, the loading
 * panel, the level-end Resume panel and its saving, breakable crates, medals, the level list, quit
 * and new-game confirmation, pad detection and spawner cleanup on leaving a level. PS3 marks a PS3
 * pad present so Pad can press its joystick buttons through Key. Exit ends a level by sending
 * Charlie's collider into the trigger of the object named Exit.
 */
using System.IO;
using Drakkar;
using UnityEngine;
using Xunit;
using static Program;

public class MenuTests
{
	// PS3: 6 down, 14 confirm
	static void Pad(int button) { Key("joystick button " + button); }
	
	static void PS3()
	{
		DrakkarJoypad.JoyPad = true;
		DrakkarJoypad.CurrentController = DrakkarJoypad.CONTROLLERS.PS3;
	}
	
	static DrakkarGUI Gui(string name)
	{
		return (DrakkarGUI)D_DrakkarGUI.Table[name];
	}
	
	static void Exit()
	{
		GameObject.Find("Exit").SendMessage("OnTriggerEnter", Charlie_SC.instance.collider);
	}
	
	[Fact]
	public void MenuStartsStoryByPadAndSurvivalByTouch()
	{
		Fresh.World();
		Host.Load(1);
		Host.Run();
		PS3();
		// Confirm, confirm, down, confirm starts the story, loading Level1 in SAVE mode.
		Pad(14);
		Pad(14);
		Pad(6);
		Pad(14);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(ePlayerMode.SAVE, Player.GameMode);
		
		Fresh.World();
		Host.Load(1);
		Host.Run();
		Tap("GUI_Menu", "Play");
		// The Play tap plays the Click clip on the menu's audio source.
		Assert.Equal("Click", Object.FindObjectOfType<MainMenu_SC>().audio.clip.name);
		Tap("GUI_Play", "Survival");
		Tap("GUI_Survival", "Start");
		Assert.Equal("Survival", Application.loadedLevelName);
		Assert.Equal(ePlayerMode.SURVIVAL, Player.GameMode);
	}
	
	[Fact]
	public void LevelFadesLoadingExitOpensResumeAndMenuClearsAndCarries()
	{
		Fresh.World();
		Host.Load("Level1");
		// The loading panel is up 20 frames into Level1 and gone by frame 70.
		Host.Run(20);
		Assert.True(Gui("Loading_GUI").gameObject.activeSelf);
		Host.Run(50);
		Assert.False(Gui("Loading_GUI").gameObject.activeSelf);
		
		// Reaching the exit stops gameplay and shows Resume.
		Exit();
		Assert.False(Game_SC.GameplayOn);
		Assert.True(Gui("Resume_GUI").gameObject.activeSelf);
		
		// Values set on Charlie's HUD are carried into the save on leaving: 2 weapons and trap 1
		// present.
		Charlie_SC.instance.WeaponGUIControl.ItemsNumber = 2;
		Charlie_SC.instance.TrapGUIControl.ItemsPresent[1] = true;
		NewLevel.GoToMainMenu();
		// At 40 frames the music is fading under the loading panel; by 80 the menu is loaded,
		// gameplay is back on, and the sequences and spawner are cleared.
		Host.Run(40);
		Assert.True(Gui("Loading_GUI").gameObject.activeSelf);
		Assert.True(MusicManager.instance.audio.volume < 0.5f);
		Host.Run(40);
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.True(Game_SC.GameplayOn);
		Assert.Null(Sequencer.Sequences);
		Assert.Null(D_MainSpawner.instance);
		Assert.Equal(2, Player.SaveGame.WeaponNumber);
		Assert.True(Player.SaveGame.TrapsPresent[1]);
	}
	
	[Fact]
	public void ResumeShowsSavesOnceContinuesAndRestarts()
	{
		Fresh.World();
		Host.Load("Level1");
		Host.Run();
		Player.SaveGame.Coins = 7;
		Exit();
		Resume_SC r = Resume_SC.instance;
		// Seven coins earn medal 1, recorded for level 0, and unlock level 2.
		Assert.Equal("7", r.s_Monete.text);
		Assert.Equal(1, r.s_Medaglia.state);
		Assert.Equal(1, Player.SaveGame.Medals[0]);
		Assert.Equal(2, Player.SaveGame.LevelsUnlocked);
		// Coins changed after the panel has shown and a frame has run leave the saved 7, since
		// Resume saves once.
		Player.SaveGame.Coins = 50;
		Host.Run();
		Assert.Equal(7, PlayerPrefs.GetInt("Coins"));
		
		// Continue goes to Level2; Restart reloads the same level with a new controller.
		Tap("Resume_GUI", "Continue");
		Host.Run(80);
		Assert.Equal("Level2", Application.loadedLevelName);
		
		Game_SC g = Game_SC.instance;
		Exit();
		Tap("Resume_GUI", "Restart");
		Host.Run(80);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.NotSame(g, Game_SC.instance);
	}
	
	[Fact]
	public void BreakableFlashesThenBreaks()
	{
		Fresh.World();
		GameObject fx = Levels.Obj("Debris", Vector3.zero), coin = Levels.Obj("Coin", Vector3.zero);
		Levels.Spawner(fx, coin);
		FlyingPlatform_SC p = Levels.Platform(Vector3.zero, Vector3.up);
		GameObject seq = Levels.Obj("Rumble", Vector3.zero);
		seq.AddComponent<Animation>().AddClip("Shake", 1);
		seq.AddComponent<Sequencer>();
		
		// The crate is built inactive so its machine starts only after every field below is set.
		GameObject go = Levels.Obj("Crate", Vector3.one);
		go.SetActive(false);
		Material hit = new Material((Shader)null) { name = "Hit" };
		MeshRenderer mr = go.AddComponent<MeshRenderer>();
		go.AddComponent<SkinSwitcher>().Skins = new[] { hit };
		Breakable_SC b = go.AddComponent<Breakable_SC>();
		b.Properties = new PuppetProperties { Energy = 10, PainThreshold = 1 };
		b.FxSpot = go.transform;
		b.DestroyFX = fx;
		b.BonusObject = new[] { new Breakable_SC.SpawnArray { spawnable = coin } };
		b.ActivateOnBreak = p;
		go.AddComponent<Breakable_SM>();
		go.SetActive(true);
		Host.Run();
		
		// A blunt hit of 6 against Energy 10 and threshold 1 flashes the Hit skin, which is gone
		// within 10 frames; the second hit breaks the crate.
		b.Params.P1 = (int)DAMAGE_TYPE.BLUNT;
		b.Params.F1 = 6;
		b.Get_Msg("hit", null);
		Assert.Same(hit, mr.sharedMaterial);
		Host.Run(10);
		Assert.NotSame(hit, mr.sharedMaterial);
		
		b.Get_Msg("hit", null);
		// Breaking hides the crate, plays the rumble, sends the platform to TO_END, and spawns at
		// FxSpot, here Vector3.one.
		Assert.True(b.destroyed);
		Assert.False(go.activeSelf);
		Assert.True(seq.animation.isPlaying);
		Assert.Equal((byte)FlyingPlatform_SM.STATES.TO_END, p.current_state);
		Assert.Equal(Vector3.one, D_MainSpawner.instance.tr.position);
	}
	
	[Fact]
	public void MedalsFollowTheCoinThresholds()
	{
		Fresh.World();
		Host.Load("Level1");
		Host.Run();
		// Worked: 4 coins give no medal and none is saved, 10 give medal 2, and 5 then show medal
		// 1 while the saved best stays 2.
		foreach(int[] c in new[] { new[] { 4, 0, 0 }, new[] { 10, 2, 2 }, new[] { 5, 1, 2 } })
		{
			Player.SaveGame.Coins = c[0];
			D_DrakkarGUI.Hide("Resume_GUI");
			Resume_SC.Show(Game_SC.instance);
			Host.Run();
			Assert.Equal(c[1], Resume_SC.instance.s_Medaglia.state);
			Assert.Equal(c[1] > 0, Resume_SC.instance.s_Medaglia.enable);
			Assert.Equal(c[2], Player.SaveGame.Medals[0]);
		}
	}
	
	[Fact]
	public void LevelListOpensAtOnceLockedAndWithMedals()
	{
		Fresh.World();
		// Three unlocked levels and a medal of 2 on the second; menu 1 opens the level list
		// straight away and is reset to 0.
		Player.SaveGame.LevelsUnlocked = 3;
		Player.SaveGame.Medals[1] = 2;
		Player.loaded = true;
		MainMenu_SC.menu = 1;
		Host.Load(1);
		Host.Run();
		Assert.Equal(0, MainMenu_SC.menu);
		Assert.False(Gui("GUI_Menu").gameObject.activeSelf);
		MainMenu_SC m = Object.FindObjectOfType<MainMenu_SC>();
		for(int i = 0; i < 10; i++)
		{
			Assert.Equal(i < 3, m.LevelButtons[i].enable);
			Assert.Equal(i == 1, m.LevelMedals[i].enable);
		}
		Assert.Equal(2, m.LevelMedals[1].state);
		// Level 4 is locked, so tapping it loads nothing; Back returns to GUI_Play.
		Tap("GUI_Levels", "4");
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Tap("GUI_Levels", "Back");
		Assert.True(Gui("GUI_Play").gameObject.activeSelf);
	}
	
	[Fact]
	public void QuitAndNewAskFirst()
	{
		Fresh.World();
		Host.Load(1);
		Host.Run();
		// Quit is detected through console output, and the old writer is restored in finally so
		// later tests are unaffected.
		StringWriter log = new StringWriter();
		TextWriter was = System.Console.Out;
		System.Console.SetOut(log);
		try
		{
			Tap("GUI_Menu", "Quit");
			Tap("Confirm_GUI", "No");
			Assert.DoesNotContain("Application.Quit", log.ToString());
			Tap("GUI_Menu", "Quit");
			Tap("Confirm_GUI", "Yes");
			Assert.Contains("Application.Quit", log.ToString());
		}
		finally { System.Console.SetOut(was); }
		
		// New asks first, and Yes resets unlocked levels to 1 in memory and in PlayerPrefs.
		Player.SaveGame.LevelsUnlocked = 4;
		Tap("GUI_Menu", "Play");
		Tap("GUI_Play", "New");
		Tap("Confirm_GUI", "Yes");
		Assert.Equal(1, Player.SaveGame.LevelsUnlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelsUnlocked"));
	}
	
	[Fact]
	public void ADialogAnsweredByBackOrPadIsNotAskedAgain()
	{
		Fresh.World();
		Host.Load(1);
		Host.Run();
		// Escape closes the Quit confirm; the four pad presses leave it open again, and one more
		// confirm closes it.
		Tap("GUI_Menu", "Quit");
		Key(KeyCode.Escape);
		Assert.False(Confirm_SC.visible);
		PS3();
		Pad(14);
		Pad(6);
		Pad(6);
		Pad(14);
		Assert.True(Confirm_SC.visible);
		Pad(14);
		Assert.False(Confirm_SC.visible);
	}
	
	[Fact]
	public void TheMenuFindsAndLosesPads()
	{
		Fresh.World();
		Host.Load(1);
		Host.Run();
		// A joystick named NVIDIA Controller is recognized within 70 frames; with none listed, the
		// pad flag clears.
		Host.Joysticks("NVIDIA Controller");
		Host.Run(70);
		Assert.Equal(DrakkarJoypad.CONTROLLERS.NVIDIA_SHIELD, DrakkarJoypad.CurrentController);
		Host.Joysticks();
		Host.Run(70);
		Assert.False(DrakkarJoypad.JoyPad);
	}
	
	[Fact]
	public void BackOnTheLevelEndDoesNotPause()
	{
		Fresh.World();
		Host.Load("Level1");
		Host.Run();
		// After the exit, neither Back nor an app pause brings up the pause menu.
		Exit();
		Key(KeyCode.Escape);
		GameObject.Find("Game").SendMessage("OnApplicationPause", true);
		Host.Run();
		Assert.False(DrakkarTime.Pause);
		Assert.False(Gui("GUI_Pause").gameObject.activeSelf);
	}
	
	[Fact]
	public void ALevelWhosePoolHasNoSubPoolIsLeft()
	{
		Fresh.World();
		Host.Load("Level1");
		Host.Run();
		// An extra D_MainSpawner with no sub-pool does not stop the return to the menu.
		Levels.Obj("Pool", Vector3.zero).AddComponent<D_MainSpawner>();
		NewLevel.GoToMainMenu();
		Host.Run(80);
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}
}
