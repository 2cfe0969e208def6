/*
 * Tests player save data and the achievements screen without loading a scene. AchiOwner counts
 * CloseAchievements messages, and Fresh resets the host, the save, the loaded flag, the 60
 * achievement bits and the pad flag. Child places named transforms under a parent at a given
 * height. The tests cover the list's content, count, leaderboard button, drag scrolling and
 * closing by Escape, plus saving and reloading through PlayerPrefs and tier unlocks from jump,
 * death and combo notifications.
 */
using Drakkar;
using UnityEngine;
using Xunit;

public class AchiOwner_SC : State_Controller { }
public class AchiOwner_SM : StateMachine<AchiOwner_SC>
{
	internal int closed;
	void Awake() { Init_StateMachine(1, 0); }
	protected override void Setup_States() { Register_Msg("CloseAchievements", () => closed++); }
}

public class PlayerTests
{
	static void Fresh()
	{
		Host.Reset();
		Player.SaveGame = new SaveGameData();
		Player.loaded = false;
		Achievements.achievements = new Drakkar.BitArray(60);
		DrakkarJoypad.JoyPad = false;
	}

	static Transform Child(Transform parent, string name, float y)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		t.localPosition = new Vector3(0, y, 0);
		return t;
	}

	[Fact]
	public void AchieviewListsCountsScrollsAndCloses()
	{
		Fresh();
		Achievements.achievements[(int)ACHIEVEMENTS.JUMP_3] = true;
		GameObject item = new GameObject("Row");
		item.AddComponent<MeshRenderer>();
		item.AddComponent<AchiItem>();
		// Each row is 0.1 tall.
		item.transform.localScale = new Vector3(1, 0.1f, 1);
		GameObject go = new GameObject("Achievements_GUI");
		go.SetActive(false);
		go.AddComponent<Camera>();
		go.AddComponent<DrakkarGUI>();
		AchieView view = go.AddComponent<AchieView>();
		view.Item = item;
		// top at 2 and bottom at -2 give the 4-unit window the list scrolls in.
		Transform sc = Child(go.transform, "scroll_camera", 0);
		sc.gameObject.AddComponent<Camera>();
		Transform scroller = Child(sc, "scroller", 0);
		Child(sc, "top", 2);
		Child(sc, "bottom", -2);
		go.SetActive(true);

		Assert.Equal(60, AchieView.items.Length);
		for(int i = 0; i < 60; i++)
		{
			// Each row takes its unlocked flag through AchiLookup but its title from table row i.
			Assert.Equal(Achievements.achievements[AchieView.AchiLookup[i]], AchieView.items[i].unlocked);
			Assert.Equal(DrakkarText.Tables["Achievements"][i]["<title>"], AchieView.items[i].title);
		}
		Assert.Equal("Jumper III", AchieView.items[(int)ACHIEVEMENTS.JUMP_3].title);

		GameObject owner = new GameObject("Owner");
		owner.AddComponent<AchiOwner_SC>();
		AchiOwner_SM sm = owner.AddComponent<AchiOwner_SM>();
		Achievements.achievements[0] = true;
		AchieView.Show(owner.GetComponent<AchiOwner_SC>());
		// JUMP_3 and bit 0 are set, hence 2/60; the leaderboard becomes a button only once signed
		// in.
		Assert.Equal("2/60", view.count.text);
		Assert.True(AchieView.items[0].unlocked);
		Assert.False(view.Leaderboard.IsButton);
		Host.SignedIn = true;
		AchieView.Show(owner.GetComponent<AchiOwner_SC>());
		Assert.True(view.Leaderboard.IsButton && AchieView.Open);

		// 60 rows of 0.1 in a 4-unit window: scrolls 0..2
		Host.Pointer(true, 640, 100);
		Host.Run();
		Host.Pointer(true, 640, 200);
		Host.Run();
		Assert.InRange(scroller.localPosition.y, 0.5f, 0.6f);
		Host.Pointer(true, 640, 600);
		Host.Run();
		Assert.Equal(2f, scroller.localPosition.y, 3);
		Host.Pointer(true, 640, 40);
		Host.Run();
		Assert.Equal(0f, scroller.localPosition.y, 3);
		Host.Pointer(false, 640, 0);

		// Escape closes the view within 30 frames and sends CloseAchievements to its owner exactly
		// once.
		Host.Key(KeyCode.Escape, true);
		Host.Run(30);
		Assert.Equal(1, sm.closed);
		Assert.False(go.activeSelf);
		Assert.False(AchieView.Open);
	}

	[Fact]
	public void SaveLoadRestoresOnceThenKeepsCarriedValues()
	{
		Fresh();
		// A first Load on an empty store gives empty weapon slots, damage multiplier 1 and no
		// weapons or traps.
		Player.Load();
		Assert.Equal(new[] { -1, -1, -1 }, Player.SaveGame.WeaponSlots);
		Assert.Equal(1f, Player.GetDifficultyDamage());
		Assert.False(Player.HasWeapons() || Player.HasTraps());

		SaveGameData s = Player.SaveGame;
		s.WeaponSlots[1] = 2;
		s.GunsInfo[2].Ammo = 7;
		s.GunsInfo[2].Possessed = true;
		s.TrapSlots[0] = s.TrapSlots[2] = 5;
		s.lastShootableType = WeaponType.ENERGY;
		s.TrapsPresent[2] = true;
		s.Medals[3] = 2;
		s.LevelsUnlocked = 4;
		s.deaths = 3;
		s.DamageMultiplier = 1.5f;
		Achievements.achievements[59] = true;
		// Loading into a fresh save restores each field set here, with deaths stored under mort.
		Player.Save();

		Player.SaveGame = new SaveGameData();
		Achievements.achievements = new Drakkar.BitArray(60);
		Player.loaded = false;
		Player.Load();
		s = Player.SaveGame;
		Assert.Equal(new[] { -1, 2, -1 }, s.WeaponSlots);
		Assert.True(s.GunsInfo[2].Ammo == 7 && s.GunsInfo[2].Possessed && !s.GunsInfo[1].Possessed);
		Assert.Equal(WeaponType.ENERGY, s.lastShootableType);
		Assert.True(s.TrapsPresent[2] && s.Medals[3] == 2 && s.LevelsUnlocked == 4);
		Assert.Equal(3, PlayerPrefs.GetInt("mort"));
		Assert.Equal(1.5f, Player.GetDifficultyDamage());
		Assert.True(Player.HasWeapons() && Player.HasTraps());
		// One gun is possessed and two trap slots are filled, both with trap 5.
		Assert.Equal(1, Player.WeaponsNumber());
		Assert.Equal(2, Player.TrapsNumber());
		Assert.True(Achievements.achievements[59] && !Achievements.achievements[58]);

		// a later level's Load keeps what the last level carried
		s.WeaponNumber = 3;
		s.GunsInfo[2].Ammo = 1;
		// With loaded already true, Load keeps the same object and its unsaved changes.
		Player.Load();
		Assert.Same(s, Player.SaveGame);
		Assert.True(s.WeaponNumber == 3 && s.GunsInfo[2].Ammo == 1);
	}

	static int Unlocked()
	{
		int n = 0;
		for(int i = 0; i < 60; i++) if(Achievements.achievements[i]) n++;
		return n;
	}

	[Fact]
	public void NotifyReachingATierSetsThatBit()
	{
		Fresh();
		// Jump tiers fall at 1 and 5 jumps: three more jumps change nothing, and the fifth sets
		// JUMP_2.
		Player.Notify_Jump();
		Assert.True(Achievements.achievements[(int)ACHIEVEMENTS.JUMP_1]);
		Assert.Equal(1, Unlocked());
		for(int i = 0; i < 3; i++) Player.Notify_Jump();
		Assert.Equal(1, Unlocked());
		Player.Notify_Jump();
		Assert.True(Player.SaveGame.Jumps == 5 && Achievements.achievements[(int)ACHIEVEMENTS.JUMP_2]);
		Assert.Equal(2, Unlocked());

		// The first death and a max combo of 3 take the total from 2 to 5 set bits.
		Player.Notify_Death();
		Assert.True(Player.SaveGame.deaths == 1 && Achievements.achievements[(int)ACHIEVEMENTS.DEATH_1]);
		Player.SaveGame.MaxCombo = 3;
		Player.Notify_MaxCombo();
		Assert.True(Achievements.achievements[(int)ACHIEVEMENTS.MAX_COMBO_2]);
		Assert.Equal(5, Unlocked());
	}
}
