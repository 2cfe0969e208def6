/*
 * Menu state controller holding the menu sprites, four GUIDriver button groups and the click and
 * back sounds; GUI_Setup must run before the drivers or sprite arrays are used. PlayedIntro and
 * menu are static, so they keep their values across scene loads, and LevelSkip and NewLevel set
 * them before the menu loads.
 */
using UnityEngine;

using Drakkar;

public class MainMenu_SC : State_Controller
{
	public static bool PlayedIntro;
	public SoundFX ButtonClick;
	public SoundFX ButtonBack;
	
	internal Drakkar.Sprite[] LevelButtons;
	internal Drakkar.Sprite[] LevelMedals;
	internal Drakkar.Sprite[] LevelDifficulty;
	
	internal Drakkar.Sprite New;
	
	internal GUIDriver Main = new GUIDriver();
	internal GUIDriver Play = new GUIDriver();
	internal GUIDriver Levels = new GUIDriver();
	internal GUIDriver Survival = new GUIDriver();
	
	public static int menu = 0;
	
	public void GUI_Setup()
	{
		// Each per-level array takes ten sprites, starting from the named one.
		LevelButtons = D_DrakkarGUI.Table["GUI_Levels"].GetSpriteArray("1", 10);
		LevelMedals = D_DrakkarGUI.Table["GUI_Levels"].GetSpriteArray("Medal1", 10);
		LevelDifficulty = D_DrakkarGUI.Table["GUI_Levels"].GetSpriteArray("CoP1", 10);
		
		New = D_DrakkarGUI.Table["GUI_Play"].GetSprite("New");
		
		// Each driver takes its button sprites and the click sound, played through _audioM.
		Main.AssumeSprites(D_DrakkarGUI.Table["GUI_Menu"].GetSpriteArray("Play", 4));
		Main.SetSound(_audioM, ButtonClick);
		
		Play.AssumeSprites(D_DrakkarGUI.Table["GUI_Play"].GetSpriteArray("Story", 4));
		Play.SetSound(_audioM, ButtonClick);
		
		Levels.AssumeSprites(D_DrakkarGUI.Table["GUI_Levels"].GetSpriteArray("Back", 11));
		Levels.SetSound(_audioM, ButtonClick);
		
		Survival.AssumeSprites(D_DrakkarGUI.Table["GUI_Survival"].GetSpriteArray("Back", 2));
		Survival.SetSound(_audioM, ButtonClick);
	}
	
	public void PlayButton()
	{
		_audioM.PlaySound(ButtonClick, 0);
	}
	
	public void PlayBack()
	{
		_audioM.PlaySound(ButtonBack, 0);
	}
	
	public void HandleOpenClik()
	{
		
	}
	
	public void HideOpenClik()
	{

	}
}
