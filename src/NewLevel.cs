/*
 * Level transition hub: on start it shows the loading GUI and fades it out after half a second,
 * and entering its trigger pauses gameplay and opens the Resume screen. The static EndOfLevel,
 * ReloadLevel, GoToMainMenu and GoToLevelSelect each pause gameplay, fade in the loading GUI and
 * fade the music. When a 1.1 s tween ends they call ChangeLevel or Reload, which clear per-level
 * statics and save the player's items before loading.
 */
using UnityEngine;

using Drakkar;

public class NewLevel : DrakkarTrigger
{
	public static NewLevel instance;
	private DrakkarGUI loading;
	
	public string LevelToLoad = string.Empty;
	
	void Start()
	{
		instance=this;
	
		loading = D_DrakkarGUI.Table["Loading_GUI"] as DrakkarGUI;
		loading.Show();

		Tweener.DelayCall(this, delegate (float t) {
			loading.FadeOut(.5f, true);
		}, .5f);
	}
	
	public override void TriggerEnter (Collider coll)
	{
		Game_SC.GameplayOn = false;
		Resume_SC.Show(Game_SC.instance);
	}
	
	private void ChangeLevel(float t)
	{
		ClearThings();
		Application.LoadLevel(LevelToLoad);
	}
	
	public static void EndOfLevel()
	{
		Game_SC.GameplayOn = false;
		instance.loading.FadeIn(1);
		MusicManager.FadeMusic();
		
		Tweener.LerpCallGUI(Game_SC.instance, null, instance.ChangeLevel, 1.1f,null);
	}
	
	public static void ReloadLevel()
	{
		Game_SC.GameplayOn = false;
		instance.loading.FadeIn(1);
		MusicManager.FadeMusic();
		
		Tweener.LerpCallGUI(Game_SC.instance, null, instance.Reload, 1.1f,null);
	}
	
	private void Reload(float t)
	{
		ClearThings();
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public static void GoToMainMenu()
	{
		Game_SC.GameplayOn = false;
		instance.loading.FadeIn(1);
		MusicManager.FadeMusic();
		instance.LevelToLoad = "Main Menu";
		
		Tweener.LerpCallGUI(Game_SC.instance, null, instance.ChangeLevel, 1.1f,null);
	}
	
	public static void GoToLevelSelect()
	{
		// Setting menu to 1 is the only difference from GoToMainMenu.
		MainMenu_SC.menu = 1;
		Game_SC.GameplayOn = false;
		instance.loading.FadeIn(1);
		MusicManager.FadeMusic();
		instance.LevelToLoad = "Main Menu";
		
		Tweener.LerpCallGUI(Game_SC.instance, null, instance.ChangeLevel, 1.1f,null);
	}
	
	private void ClearThings()
	{
		// These statics outlive the scene load, so they are cleared here.
		Sequencer.Sequences = null;
	
		if (D_MainSpawner.instance)
		{	
			if (D_MainSpawner.SubSpawner[0])
				D_MainSpawner.SubSpawner[0].Clear();
			
			D_MainSpawner.clear();
		}

		Player.FreezeCommand = null;
		Player.AirStrikeCommand = null;
		Player.CountTargetables = null;
	
		// Weapon and trap counts, and the three presence flags for each, are copied into
		// Player.SaveGame before the scene holding Charlie_SC is unloaded.
		if (Charlie_SC.instance)
		{
			Player.SaveGame.WeaponNumber= Charlie_SC.instance.WeaponGUIControl.ItemsNumber;
			Player.SaveGame.TrapNumber= Charlie_SC.instance.TrapGUIControl.ItemsNumber;
			
			Player.SaveGame.WeaponsPresent[0] = Charlie_SC.instance.WeaponGUIControl.ItemsPresent[0];
			Player.SaveGame.WeaponsPresent[1] = Charlie_SC.instance.WeaponGUIControl.ItemsPresent[1];
			Player.SaveGame.WeaponsPresent[2] = Charlie_SC.instance.WeaponGUIControl.ItemsPresent[2];
			
			Player.SaveGame.TrapsPresent[0] = Charlie_SC.instance.TrapGUIControl.ItemsPresent[0];
			Player.SaveGame.TrapsPresent[1] = Charlie_SC.instance.TrapGUIControl.ItemsPresent[1];
			Player.SaveGame.TrapsPresent[2] = Charlie_SC.instance.TrapGUIControl.ItemsPresent[2];
		}
		// Gameplay is switched back on before the load, because this static flag carries into the
		// next scene.
		Game_SC.GameplayOn = true;
	}
}
