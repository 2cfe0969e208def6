/*
 * Builds the level's shared services: the spawn pool, the music player and the game controller
 * with its GUIs. Each object is assembled inactive and switched on once configured, so its
 * components wake with their fields already set.
 */
using UnityEngine;
using Drakkar;

public static partial class Levels
{
	// The level's pool with the prefabs the game spawns
	public static D_MainSpawner Spawner(params GameObject[] prefabs)
	{
		GameObject go = Obj("Spawner", Vector3.zero);
		go.SetActive(false);
		D_MainSpawner s = go.AddComponent<D_MainSpawner>();
		// The caller's prefabs come first and Charlie's six follow; Level() passes none, so the
		// pool holds only Charlie's, the same objects Charlie() uses.
		s.Prefabs = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(prefabs, CharliePrefabs()));
		Obj("SubSpawner", Vector3.zero, go.transform).AddComponent<D_SubSpawner>();
		go.SetActive(true);
		return s;
	}
	
	public static MusicManager Music()
	{
		GameObject go = Obj("Music", Vector3.zero);
		go.SetActive(false);
		go.AddComponent<AudioSource>();
		MusicManager m = go.AddComponent<MusicManager>();
		m.Music = Sound("Music", 60);
		m.AlternateMusic = Sound("AlternateMusic", 60);
		m.Combat = Sound("Combat", 30);
		m.CombatEnd = Sound("CombatEnd", 4);
		go.SetActive(true);
		return m;
	}
	
	// The game controller with the level's GUIs
	public static Game_SC Game()
	{
		// Every GUI exists before the Game object is built; MainGUI and Loading_GUI start with
		// their cameras on, and the rest start hidden.
		Gui("MainGUI", true);
		Gui("GUI_Pause", false);
		Gui("Loading_GUI", true);
		Gui("Joy_NO_GUI", false, (g) => g.AddComponent<JoyPad_Lost>());
		Gui("SurvivalEnd_GUI", false);
		ConfirmGui();
		AchievementsGui();
		Gui("Resume_GUI", false, (g) =>
		{
			g.AddComponent<Resume_SC>();
			g.AddComponent<Resume_SM>();
		});
		
		GameObject go = Obj("Game", Vector3.zero);
		go.SetActive(false);
		for(int i = 0; i < 4; i++) go.AddComponent<AudioSource>();
		Game_SC gc = go.AddComponent<Game_SC>();
		gc.Sounds = new GameSoundSet();
		gc.Sounds.KeySetSound = Sound("KeySet");
		gc.Sounds.GUIButton = Sound("Button");
		gc.Sounds.GUIBack = Sound("Back");
		gc.BonusTrailsCurve = Linear();
		gc.BonusPopUpCurve = Linear();
		gc.DrawerSlide = Linear();
		gc.TitleFade = Linear();
		gc.WaveFade = Linear();
		gc.NotifyFade = Linear();
		gc.NotifyScroll = Linear();
		gc.SilverMedalCoins = 5;
		gc.GoldMedalCoins = 10;
		go.AddComponent<Game_SM>();
		go.SetActive(true);
		return gc;
	}
}
