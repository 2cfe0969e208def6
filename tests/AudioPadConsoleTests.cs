/*
 * Checks the music manager's clip changes and fades, pad detection and button mapping, one-shot
 * menu navigation, the debug console, MOGA disconnection and one-shot sound sources. Every test
 * starts from Fresh.World() and moves time on with Host.Run, then reads the state the code under
 * test leaves behind. The joypad tests set DrakkarJoypad's static JoyPad and CurrentController
 * directly, or change the connected pads through Host, and let the detection run before asserting.
 */
using System;
using Drakkar;
using UnityEngine;
using Xunit;
using P = DrakkarJoypad;

public class AudioPadConsoleTests
{
	[Fact]
	public void MusicGoesToCombatAndBackFadesAndStops()
	{
		Fresh.World();
		MusicManager m = Levels.Music();
		AudioSource a = m.GetComponent<AudioSource>();
		MusicManager.PlayMusic();
		// Sixty ticks of the main theme run before combat starts; after combat the theme is
		// expected back with its playback time between 1 and 1.4.
		Host.Run(60);
		MusicManager.PlayCombat();
		Assert.Same(m.Combat.Clip, a.clip);
		MusicManager.EndCombat();
		// After EndCombat the combat-end clip is still playing 170 ticks later but has given way
		// to the main theme 20 ticks after that, so the handover falls inside that window.
		Host.Run(170);
		Assert.Same(m.CombatEnd.Clip, a.clip);
		Host.Run(20);
		Assert.Same(m.Music.Clip, a.clip);
		Assert.InRange(a.time, 1f, 1.4f);
		Host.Run(40);
		Assert.Equal(1f, a.volume);
		// A fade lasting 60 ticks must take the volume from 1 down to exactly 0 and clear
		// mainMusicOn.
		MusicManager.FadeMusic();
		Host.Run(60);
		Assert.Equal(0f, a.volume);
		Assert.False(m.mainMusicOn);
		MusicManager.StopMusic();
		Assert.False(a.isPlaying);
		// Setting UseAlternate after StopMusic makes the next PlayMusic pick the alternate clip
		// instead of the main one.
		m.UseAlternate = true;
		MusicManager.PlayMusic();
		Assert.Same(m.AlternateMusic.Clip, a.clip);
	}

	[Fact]
	public void AlternateThemeFadesAtItsOwnVolume()
	{
		Fresh.World();
		MusicManager m = Levels.Music();
		AudioSource a = m.GetComponent<AudioSource>();
		// The alternate theme is given a volume of 0.5, so the fade should start from 0.5 rather
		// than 1.
		m.UseAlternate = true;
		m.AlternateMusic.Volume = 0.5f;
		MusicManager.EndCombat();
		Host.Run(240);
		Assert.Equal(0.5f, a.volume);
		MusicManager.FadeMusic();
		// Twenty-four ticks into the fade the volume must sit between 0.2 and 0.3, part of the way
		// down from 0.5.
		Host.Run(24);
		Assert.InRange(a.volume, 0.2f, 0.3f);
	}

	[Fact]
	public void PadsAreFoundAndLostWithThePanel()
	{
		Fresh.World();
		// Scene 2 is loaded and given two ticks, so the "Joy_NO_GUI" entry of D_DrakkarGUI.Table
		// exists before it is read.
		Host.Load(2);
		Host.Run(2);
		GameObject lost = D_DrakkarGUI.Table["Joy_NO_GUI"].gameObject;
		Host.Joysticks("NVIDIA Controller");
		Host.Run(70);
		Assert.Equal(P.CONTROLLERS.NVIDIA_SHIELD, P.CurrentController);
		Assert.True(P.JoyPad && P.Pro_Controller);
		// With every pad removed, both pad flags must drop, the no-pad panel must show and
		// gameplay must stop; plugging in a PS3 pad hides the panel and restarts gameplay.
		Host.Joysticks();
		Host.Run(70);
		Assert.False(P.JoyPad || P.Pro_Controller);
		Assert.True(lost.activeSelf);
		Assert.False(Game_SC.GameplayOn);
		Host.Joysticks("Sony PLAYSTATION(R)3 Controller");
		Host.Run(70);
		Assert.Equal(P.CONTROLLERS.PS3, P.CurrentController);
		Assert.False(lost.activeSelf);
		Assert.True(Game_SC.GameplayOn);
		Host.Joysticks();
		Host.Run(70);
		// With no pads connected again, a press and release of the pointer at (640, 180) must
		// leave the panel hidden.
		Host.Pointer(true, 640, 180);
		Host.Run(1);
		Host.Pointer(false, 640, 180);
		Host.Run(1);
		Assert.False(lost.activeSelf);
	}

	[Fact]
	public void EachPadMapsItsButtonsAndSticks()
	{
		Fresh.World();
		P.JoyPad = true;
		// The eleven queries line up by index with each pad's keys array; for example, confirm is
		// button 0 on the NVIDIA pad, 14 on the PS3 and 0 on the MOGA.
		Func<bool>[] q = { P.GetConfirm, P.GetBack, P.Melee, P.Activate, P.ChangeTrap, P.GetTrapDrop, P.GetPause, P.GetNextPage, P.GetPrevPage, P.GetJump, P.AltWeapon };
		var pads = new (P.CONTROLLERS c, int[] keys)[]
		{
			(P.CONTROLLERS.NVIDIA_SHIELD, new[] { 0, 1, 3, 1, 6, 4, 11, 7, 6, 0, 7 }),
			(P.CONTROLLERS.PS3, new[] { 14, 13, 15, 13, 10, 12, 3, 11, 10, 14, 11 }),
			(P.CONTROLLERS.MOGA, new[] { 0, 1, 2, 1, 4, 3, 7, 5, 4, 0, 5 }),
		};
		Host.Axis("Horizontal", 0.75f);
		Host.Axis("Vertical", -0.25f);
		Host.Axis("AttH", 1f);
		Host.Axis("iOS_AttH", -0.75f);
		foreach(var p in pads)
		{
			P.CurrentController = p.c;
			// Moga_Input only reports keys while Host.mogaOn is set, so the MOGA pass has to
			// switch it on first.
			if(p.c == P.CONTROLLERS.MOGA) Host.Moga(true, false);
			for(int i = 0; i < q.Length; i++)
			{
				string k = "joystick button " + p.keys[i];
				Host.Key(k, true);
				// Each query is read once while its button is held and once after release, and
				// either reading may pass, so queries that fire on press and those that fire on
				// release both work; one tick then separates the buttons.
				bool held = q[i]();
				Host.Key(k, false);
				Assert.True(held || q[i]());
				Host.Run(1);
			}
			Vector2 move = default, att = default;
			P.GetMotion(ref move);
			P.GetAttack(ref att);
			// With the sticks at (0.75, -0.25) the PS3 is expected to give a motion of (0.5, 0)
			// and the other pads the raw pair, while the attack x is 1 on the MOGA and -0.5 on the
			// others.
			Assert.Equal(p.c == P.CONTROLLERS.PS3 ? new Vector2(0.5f, 0) : new Vector2(0.75f, -0.25f), move);
			Assert.Equal(p.c == P.CONTROLLERS.MOGA ? 1f : -0.5f, att.x);
		}
		// Button 0 is confirm for the NVIDIA and MOGA pads, but the PS3 uses 14, so holding it
		// confirms nothing there.
		Host.Key("joystick button 0", true);
		P.CurrentController = P.CONTROLLERS.PS3;
		Assert.False(P.GetConfirm());
	}

	[Fact]
	public void NavigationFiresOncePerPush()
	{
		Fresh.World();
		P.JoyPad = true;
		P.CurrentController = P.CONTROLLERS.NVIDIA_SHIELD;
		// The first call is not asserted; the checks that follow expect up to fire once per push
		// past the threshold.
		P.GetUp();
		Host.Axis("Vertical", -0.9f);
		Assert.True(P.GetUp());
		Assert.False(P.GetUp());
		// Easing the stick back to -0.3 does not fire, but it counts as a release, so the next
		// push to -0.9 fires again.
		Host.Axis("Vertical", -0.3f);
		Assert.False(P.GetUp());
		Host.Axis("Vertical", -0.9f);
		Assert.True(P.GetUp());
		Assert.False(P.GetLeft());
		Assert.False(P.GetUp());
		Host.Axis("Vertical", 0);
		Host.Axis("Horizontal", 0.9f);
		Assert.False(P.GetUp());
		Assert.True(P.GetRight());
		Assert.False(P.GetDown());
		Assert.False(P.GetRight());
		// A negative Vertical value reads as up and a positive one as down; Horizontal 0.9 reads
		// as right.
		Host.Axis("Vertical", 0.9f);
		Assert.True(P.GetDown());
	}

	[Fact]
	public void ConsoleNumbersColoursTrimsExposesAndHides()
	{
		Fresh.World();
		DrakkarConsole.Clear();
		DrakkarConsole.visibleLine = 0;
		// Each line is expected to start with its number and a colour tag, and two neighbouring
		// lines must get different tag text.
		for(int i = 0; i < 10; i++) DrakkarConsole.Log("l" + i);
		string[] l = DrakkarConsole.console.Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(10, l.Length);
		Assert.StartsWith("0 - <color=#", l[0]);
		Assert.NotEqual(l[0].Substring(4, 17), l[1].Substring(4, 17));
		DrakkarConsole.Log("l10");
		l = DrakkarConsole.console.Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(9, l.Length);
		Assert.StartsWith("2 - ", l[0]);
		DrakkarConsole.Expose("hp", "5");
		// Exposing the same key twice keeps only the last value.
		DrakkarConsole.Expose("hp", "7");
		Assert.Equal("7", DrakkarConsole.exposed["hp"]);
		// Holding Menu for two ticks must not open the console; Show does, and Clear both empties
		// the text and closes it one tick later.
		Host.Key(KeyCode.Menu, true);
		Host.Run(2);
		Assert.Null(GameObject.Find("Console"));
		Host.Key(KeyCode.Menu, false);
		DrakkarConsole.Show();
		Assert.NotNull(GameObject.Find("Console"));
		DrakkarConsole.Clear();
		Host.Run(1);
		Assert.Equal("", DrakkarConsole.console);
		Assert.Null(GameObject.Find("Console"));
	}

	[Fact]
	public void MogaDisconnectDropsTheProFlag()
	{
		Fresh.World();
		// Connected and Pro are both set, so isControllerMogaPro reports true until Host.Moga
		// turns them off.
		Host.Moga(true, true);
		P.StartCheckingForController(Moga_ControllerManager.instance);
		Assert.Equal(P.CONTROLLERS.MOGA, P.CurrentController);
		Assert.True(P.JoyPad && P.Pro_Controller);
		Host.Moga(false, false);
		// Seventy ticks after disconnection, both pad flags are expected to be cleared.
		Host.Run(70);
		Assert.False(P.JoyPad || P.Pro_Controller);
	}
	
	[Fact]
	public void OneShotsReuseABusySourcePastASmallNumber()
	{
		Fresh.World();
		GameObject go = new GameObject("Part");
		AudioManager m = new AudioManager(go);
		SoundFX s = Levels.Sound("Hit");
		// Sixty copies of the same sound, one per tick, must leave between 2 and 8 AudioSources on
		// the object.
		for(int i = 0; i < 60; i++) { m.AddSound(s); Host.Run(); }
		Assert.InRange(go.GetComponents<AudioSource>().Length, 2, 8);
	}
}
