/*
 * Exercises the Drakkar framework pieces one at a time on a freshly reset world. A probe state
 * machine logs every event, state hook and message it receives. The tests then build the first
 * gameplay machines on the framework (switch, flying platform, boss part), and check Tweener
 * timing, the pooled spawner, GUI layout, the confirm dialog under pointer and pad, text tables
 * and per-type sound volume. Each test starts with Fresh.World and drives frames through Host,
 * mostly via Run, whose frames are a quarter second, so timings below count in 0.25 s steps.
 */
using System.Collections.Generic;
using Drakkar;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	// Test-only machine: logs what the framework calls
	public class Probe_SC : State_Controller { }
	/// <summary>
	/// Writes each machine event and each hook of its two states into log, in call order, and
	/// writes the YES, NO and leg-- messages into got so later tests can read which answer came
	/// back. ext is a hook that the UPDATE_EXTERNAL handler calls and may clear from inside itself.
	/// </summary>
	public class Probe_SM : StateMachine<Probe_SC>
	{
		internal List<string> log = new List<string>(), got = new List<string>();
		internal System.Action ext;
		void Awake() { Init_StateMachine(2, 0); }
		protected override void Setup_States()
		{
			Set_Event(SM_MACHINE_EVENT.INITIALIZE, () => log.Add("init"));
			Set_Event(SM_MACHINE_EVENT.FIRST_FRAME, () => log.Add("first"));
			Set_Event(SM_MACHINE_EVENT.UPDATE_EXTERNAL, () => { log.Add("ext"); if(ext != null) ext(); });
			Register_Msg("m", () => log.Add("m"));
			// The foreach variable is captured per iteration, so each handler adds its own key.
			foreach(string k in new[] { "YES", "NO", "leg--" }) Register_Msg(k, () => got.Add(k));
			for(byte s = 0; s < 2; s++)
			{
				// Both states get the same four hooks, tagged with the state number so the log
				// shows which state ran.
				Edit_State(s);
				string n = s.ToString();
				Set_State_Event(SM_STATE_EVENT.ON_ENTER, () => log.Add("in" + n));
				Set_State_Event(SM_STATE_EVENT.ON_UPDATE, () => log.Add("up" + n));
				Set_State_Event(SM_STATE_EVENT.ON_EXIT, () => log.Add("out" + n));
				Set_State_Event(SM_STATE_EVENT.ON_TIMER, () => log.Add("timer" + n));
			}
			// Edit_State was last called with 1, so this message handler exists only on state 1;
			// there, m logs m1 before the machine-wide m, as asserted below.
			Register_State_Msg("m", () => log.Add("m1"));
		}
		/// <summary>
		/// Picks the timer form under test: 0 fires the state's ON_TIMER hook, 1 runs its own
		/// callback logging fn, and any other value changes to state 1 when time is up.
		/// </summary>
		internal void T(float t, int k)
		{
			if(k == 0) Set_Timer(t);
			else if(k == 1) Set_Timer(t, () => log.Add("fn"));
			else Set_Timer_ChangeState(t, 1);
		}
	}

	/// <summary>
	/// Counts OnEnable calls so the spawner test can see how often a pooled instance was enabled.
	/// </summary>
	public class Enables : MonoBehaviour
	{
		internal int n;
		void OnEnable() { n++; }
	}

	/// <summary>
	/// Runs n frames of 0.25 s; the tween asserts confirm it, with a 0.5 s lerp reporting .5 after
	/// one frame.
	/// </summary>
	static void Run(int n) { Host.Run(n, .25f); }

	/// <summary>
	/// The returned machine reaches the controller added here through sc.
	/// </summary>
	static Probe_SM Probe()
	{
		GameObject go = new GameObject("Probe");
		go.AddComponent<Probe_SC>();
		return go.AddComponent<Probe_SM>();
	}

	[Fact]
	public void MachineOrdersEventsMessagesAndItsOneTimer()
	{
		Fresh.World();
		Probe_SM m = Probe();
		Probe_SC sc = m.sc;
		// Startup runs INITIALIZE and then enters state 0 before the first-frame event; every
		// later frame calls UPDATE_EXTERNAL before the state's ON_UPDATE.
		Host.Run(2);
		Assert.Equal(new[] { "init", "in0", "first", "ext", "up0", "ext", "up0" }, m.log);
		m.log.Clear();
		// Change_State to the current state logs nothing, while Force_Change_State still runs exit
		// and enter; the unknown message is dropped without logging.
		m.Change_State(0);
		m.Force_Change_State(0);
		m.Change_State(1);
		sc.Get_Msg("m", null);
		sc.Get_Msg("unknown", null);
		Assert.Equal(new[] { "out0", "in0", "out0", "in1", "m1", "m" }, m.log);
		Assert.True(sc.prev_state == 0 && sc.current_state == 1);

		// set during an update: counted from the next frame
		m.ext = () => { m.ext = null; m.T(0.5f, 0); };
		// Worked: the timer is set inside the first of these frames, counts 0.25 s on the second,
		// and reaches 0.5 s only on the third frame.
		Run(2);
		Assert.DoesNotContain("timer1", m.log);
		Run(1);
		Assert.Contains("timer1", m.log);
		m.T(0.25f, 1);
		// Changing state drops the pending timer, so its callback never runs.
		m.Change_State(0);
		Run(2);
		Assert.DoesNotContain("fn", m.log);
		m.T(0.25f, 1);
		Run(1);
		Assert.Contains("fn", m.log);
		// Set_Timer_ChangeState moves the machine to state 1 after 0.25 s, which is one frame
		// here.
		m.T(0.25f, 2);
		Run(1);
		Assert.Equal(1, sc.current_state);
		m.log.Clear();
		// Reset leaves state 1 through its exit hook and re-enters state 0.
		sc.Reset();
		Assert.Equal(new[] { "out1", "in0" }, m.log);
	}

	[Fact]
	public void FirstCommitMachinesRunOnTheFramework()
	{
		Fresh.World();
		// The platform travels from height 0 to height 5 at x 10, and the switch holds for 3 s
		// after it is pushed.
		FlyingPlatform_SC p = Levels.Platform(new Vector3(10, 0, 0), new Vector3(10, 5, 0));
		Activator_SC s = Levels.Switch(Vector3.zero, p);
		s.PushTime = 3;
		Host.Run(1);
		// A layer 9 body entering the trigger turns the switch on; eight frames (2 s) bring the
		// platform to its end.
		s.SendMessage("OnTriggerEnter", Levels.Box(new GameObject("Body"), Vector3.one, 9));
		Run(8);
		Assert.Equal(new Vector3(10, 5, 0), p.transform.position);
		// "on" is STILL's only; the switch goes off after PushTime
		p.Get_Msg("on", null);
		Assert.True(p.current_state == 2 && s.current_state == 1);
		// Four more frames make 3 s since the push, so the switch has gone off; four more bring
		// the platform back to its start.
		Run(4);
		Assert.Equal(2, s.current_state);
		Run(4);
		Assert.Equal(new Vector3(10, 0, 0), p.transform.position);

		Probe_SM boss = Probe();
		GameObject go = new GameObject("Leg");
		go.AddComponent<SkinSwitcher>();
		BossPart_SC b = go.AddComponent<BossPart_SC>();
		// Each hit carries F1 = 6 against Energy 10: the first leaves the part active, and the
		// second deactivates it and tells the boss leg-- with P1 set to BossPart 3.
		b.Properties = new PuppetProperties { Energy = 10 };
		b.Boss = boss.sc;
		b.BossPart = 3;
		go.AddComponent<BossPart_SM>();
		Host.Run(1);
		b.Params.F1 = 6;
		b.Get_Msg("hit", null);
		Assert.True(go.activeSelf);
		b.Get_Msg("hit", null);
		Assert.False(go.activeSelf);
		Assert.True(boss.got.Contains("leg--") && boss.sc.Params.P1 == 3);
	}

	[Fact]
	public void TweenerEndsAtOneStopsWithItsObjectAndGuiTimeRunsInPause()
	{
		Fresh.World();
		Probe_SM m = Probe();
		List<float> d = new List<float>(), l = new List<float>(), e = new List<float>();
		// After frame one (0.25 s), the 0.25 s DelayScCall has passed 1 for its matching
		// controller and the lerp is at .5. Frame two ends the lerp, calling its end once with 1,
		// and ends the 0.5 s DelayCall.
		Tweener.DelayCall(m, d.Add, 0.5f);
		Tweener.LerpCall(m, l.Add, e.Add, 0.5f);
		Tweener.DelayScCall(m, (t, s) => { if(s == m.sc) d.Add(t); }, 0.25f, m.sc);
		Run(1);
		Assert.Equal(new[] { 0f, .5f }, l);
		Assert.Equal(new[] { 1f }, d);
		Run(1);
		Assert.Equal(new[] { 0f, .5f, 1f }, l);
		Assert.Equal(new[] { 1f, 1f }, d);
		Assert.Equal(new[] { 1f }, e);

		Tweener.DelayCall(m, d.Add, 0.25f);
		// Disabling and re-enabling the owner cancels this delay, so d stays at two entries.
		m.gameObject.SetActive(false);
		m.gameObject.SetActive(true);
		// With Pause on and time scaled by 0.5, the plain lerp does not end in these two frames,
		// while the GUI lerp ends after one 0.25 s frame and gives e its second entry.
		DrakkarTime.Pause = true;
		Time.timeScale = .5f;
		Tweener.LerpCall(m, null, e.Add, 0.25f);
		Tweener.LerpCallGUI(m, null, e.Add, 0.25f, null);
		Run(1);
		Assert.Equal(2, e.Count);
		Run(1);
		Assert.True(d.Count == 2 && e.Count == 2);
	}

	[Fact]
	public void SpawnerPoolsReusesGrowsAndParents()
	{
		Fresh.World();
		GameObject fx = new GameObject("Fx");
		fx.SetActive(false);
		fx.AddComponent<Enables>();
		D_MainSpawner sp = Levels.Spawner(fx);
		// The first frame fills the pool with inactive copies of the prefab.
		Host.Run(1);
		GameObject a = sp.pools[fx][0];
		Assert.False(a.activeSelf);
		Transform at = Levels.Obj("At", new Vector3(1, 2, 3)).transform;
		// spawn reuses the inactive copy, moves it to the target and leaves sp.tr on the spawned
		// transform.
		Assert.Same(a, D_MainSpawner.spawn(fx, at));
		Assert.True(a.activeSelf && a.GetComponent<Enables>().n == 2 && sp.tr == a.transform && a.transform.position == at.position);
		// The first copy is now active, so a spawn by name hands out another instance.
		Assert.NotSame(a, D_MainSpawner.spawn("Fx", at));
		a.SetActive(false);
		// Once the copy is inactive again, spawnAndParent reuses it, parents it to at and zeroes
		// its local position.
		D_MainSpawner.spawnAndParent(fx, at);
		Assert.True(a.activeSelf && a.transform.parent == at && a.transform.localPosition == Vector3.zero);
		D_MainSpawner.clear();
		Assert.Null(D_MainSpawner.instance);
	}

	static void Touch(bool down, float x)
	{
		// Presses or releases the pointer at x and at y 252, then runs one frame so the GUI reads
		// it.
		Host.Pointer(down, x, 252);
		Host.Run();
	}

	[Fact]
	public void GuiLayoutFadesAndConfirmAnswersByPointerAndPad()
	{
		Fresh.World();
		DrakkarGUI g = Levels.Gui("GUI_Pause", false);
		Host.Run(1);
		Assert.False(g.gameObject.activeSelf);
		// GetSpriteArray returns two sprites in layout order, starting from Restart.
		Assert.Equal(new[] { "Restart", "Achievements" }, System.Array.ConvertAll(g.GetSpriteArray("Restart", 2), (s) => s.name));
		g.Show();
		D_DrakkarGUI.Hide("GUI_Pause");
		Assert.False(g.gameObject.activeSelf || g.cam.enabled);
		g.Show();
		// A 0.5 s FadeOut is at half alpha after one 0.25 s frame and hides the object after the
		// second.
		g.FadeOut(0.5f, true);
		Run(1);
		Assert.Equal(.5f, g.alpha);
		Run(1);
		Assert.False(g.gameObject.activeSelf);

		// Yes at (-2.5, -1.5), No at (2.5, -1.5): 72 pixels a unit
		Probe_SM owner = Probe();
		Levels.ConfirmGui();
		Confirm_SC.Show("Sure?", owner.sc, "YES");
		Host.Run();
		// Worked: these numbers imply a screen centre of (640, 360), so Yes is at 640 - 2.5 × 72 =
		// 460, No is at 640 + 2.5 × 72 = 820, and both are at 360 - 1.5 × 72 = 252.
		Touch(true, 460);
		// Pressing sets the button's state to 1 but sends nothing; the message goes only on
		// release over the button.
		Assert.True(Confirm_SC.s_Yes.state == 1 && owner.got.Count == 0);
		Touch(false, 460);
		Assert.Equal(new[] { "YES" }, owner.got);
		Confirm_SC.Show("Sure?", owner.sc, "YES");
		// A disabled Yes ignores both press and release, while No still answers NO.
		Confirm_SC.s_Yes.SetEnable(false);
		Touch(true, 460);
		Touch(false, 460);
		Touch(true, 820);
		Touch(false, 820);
		Assert.Equal(new[] { "YES", "NO" }, owner.got);

		// pad: Confirm presses the current element: No after Show, Yes after Up
		Confirm_SC.s_Yes.SetEnable(true);
		DrakkarJoypad.JoyPad = true;
		DrakkarJoypad.CurrentController = DrakkarJoypad.CONTROLLERS.PS3;
		for(int i = 0; i < 2; i++)
		{
			Confirm_SC.Show("Sure?", owner.sc, "YES");
			Host.Run();
			// Pass 0 leaves the axis at 0, and pass 1 holds it at -1 for one frame before
			// confirming, so got gains NO and then YES.
			Host.Axis("Vertical", -i);
			Host.Run();
			Host.Axis("Vertical", 0);
			Host.Key("joystick button 14", true);
			Host.Run();
			Host.Key("joystick button 14", false);
		}
		Assert.Equal(new[] { "YES", "NO", "NO", "YES" }, owner.got);
	}

	[Fact]
	public void TextTablesLoadAndTypeVolumeScalesPlayingSounds()
	{
		Fresh.World();
		// Tables are indexed by name, then row, then column key.
		Assert.Equal("Katana", DrakkarText.Tables["WeaponsTraps"][0]["KATANA"]);
		Assert.Equal("GEAR_1", DrakkarText.Tables["Achievements"][0]["<id>"]);

		GameObject go = new GameObject("Audio");
		// Worked: a playing sound's volume is its own Volume times its type's volume. BGM at 0.5
		// plays at 0 while BGM is muted and at 0.5 × 1 = .5 once BGM is back to 1, while the Fx
		// sound stays at 1.
		AudioManager a = new AudioManager(go, 2);
		SoundFX bgm = Levels.Sound("Music"), fx = Levels.Sound("Fx");
		bgm.Volume = .5f;
		bgm.Type = SoundFX.TYPE.BGM;
		a.PlaySound(bgm, 0);
		a.PlaySound(fx, 1);
		AudioSource[] s = go.GetComponents<AudioSource>();
		AudioManager.SetTypeVolume(SoundFX.TYPE.BGM, 0);
		Assert.True(s[0].volume == 0 && s[1].volume == 1);
		// A BGM sound started while its type is muted starts at volume 0.
		a.PlaySound(bgm, 1);
		Assert.Equal(0, s[1].volume);
		AudioManager.SetTypeVolume(SoundFX.TYPE.BGM, 1);
		Assert.True(s[0].volume == .5f && s[1].volume == .5f);
	}
}
