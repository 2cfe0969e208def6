/*
 * Shows the end-of-level summary as a two-state machine, hidden or visible. Entering Visible shows
 * the coins and the medal they earn, and the first entry also records the level's medal and unlock
 * before saving. While the summary is visible, Continue ends the level and Restart reloads it,
 * each hiding the panel first.
 */
using UnityEngine;
using Drakkar;

public static class StateID
{
	public const byte Hidden = 0, Visible = 1;
}

public class Resume_SM : StateMachine<Resume_SC>
{
	void Awake()
	{
		Init_StateMachine(2,StateID.Hidden);
	}
	
	protected override void Setup_States()
	{
		Edit_State(StateID.Visible);
		Set_State_Event(SM_STATE_EVENT.ON_ENTER,Visible_StateEnter);
		Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Visible_StateUpdate);
	}
	
	// Medal by the coins: 2 gold, 1 silver; the level's best is kept and the next level unlocked
	void Visible_StateEnter()
	{
		sc.Resume.AssumeSprites(sc.gui.GetSpriteArray("Continue",2));
		
		int coins = Player.SaveGame.Coins;
		// Example: with gold at 100 and silver at 50, 70 coins give medal 1.
		int medal = coins >= Game_SC.instance.GoldMedalCoins ? 2 : coins >= Game_SC.instance.SilverMedalCoins ? 1 : 0;
		sc.s_Monete.SetText(coins.ToString());
		sc.s_Medaglia.SetEnable(medal > 0);
		sc.s_Medaglia.SetState(medal);
		
		// sc.saved stops a later entry from recording and saving again.
		if(sc.saved) return;
		sc.saved = true;
		
		int n;
		// Only scenes named LevelN pass this check: Level3 writes Medals[2] and unlocks up to 4,
		// while other names are saved unchanged.
		if(int.TryParse(Application.loadedLevelName.Replace("Level",""),out n))
		{
			Player.SaveGame.Medals[n-1] = Mathf.Max(Player.SaveGame.Medals[n-1],medal);
			Player.SaveGame.LevelsUnlocked = Mathf.Max(Player.SaveGame.LevelsUnlocked,n+1);
		}
		Player.Save();
	}
	
	void Visible_StateUpdate()
	{
		if(DrakkarInput.NeedsGUIDriver())
		{
			DrakkarInput.SetGUIDriver(sc.Resume);
			DrakkarInput.GUIDriver_Left_Right(sc.Resume);
		}
		else DrakkarInput.SetGUIDriver(null);
		
		if(DrakkarInput.Button(sc.s_Continue,1,0))
		{
			Change_State(StateID.Hidden);
			NewLevel.EndOfLevel();
		}
		else if(DrakkarInput.Button(sc.s_Restart,1,0))
		{
			Change_State(StateID.Hidden);
			NewLevel.ReloadLevel();
		}
	}
}
