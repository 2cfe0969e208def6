/*
 * Resets the engine host, the registered levels and the game's statics, so each test starts from a
 * fresh world.
 */
using UnityEngine;
using Drakkar;

// A fresh world for each test: the engine and the game's statics
static class Fresh
{
	public static void World()
	{
		Host.Reset();
		Levels.Register();
		Player.SaveGame = new SaveGameData();
		Player.loaded = false;
		Player.GameMode = ePlayerMode.SAVE;
		Achievements.achievements = new BitArray(60);
		DrakkarJoypad.JoyPad = false;
		DrakkarJoypad.CurrentController = DrakkarJoypad.CONTROLLERS.NONE;
		Game_SC.GameplayOn = true;
		DrakkarTime.Pause = false;
		// Each GUI's Awake registers itself here by name, so entries from the previous world would
		// otherwise linger.
		D_DrakkarGUI.Table.Clear();
		Sequencer.Sequences = null;
		Confirm_SC.visible = false;
		Confirm_SC.answered = -1;
		AchieView.Open = false;
		Resume_SC.visible = false;
	}
}
