/*
 * Checks switches and flying platforms. A Lamp machine records each on as + and each off as -, so
 * the order of messages a switch sends reads as one string. Bare builds a switch with one lamp
 * target and no inverted targets, runs the caller's setup before Activator_SM is added, then runs
 * one frame. Level loads scene 2 for tests that need Charlie or the game controller, and Body
 * makes a box collider on a given layer.
 */
using Drakkar;
using UnityEngine;
using Xunit;

public class SwitchPlatformTests
{
	public class Lamp_SC : State_Controller { internal string got = ""; }
	public class Lamp_SM : StateMachine<Lamp_SC>
	{
		void Awake() { Init_StateMachine(1, 0); }
		protected override void Setup_States()
		{
			Register_Msg("on", () => sc.got += "+");
			Register_Msg("off", () => sc.got += "-");
		}
	}

	static Lamp_SC Lamp()
	{
		GameObject go = new GameObject("Lamp");
		go.AddComponent<Lamp_SM>();
		return go.AddComponent<Lamp_SC>();
	}

	static Collider Body(int layer) => Levels.Box(new GameObject("B"), Vector3.one, layer);

	static Activator_SC Bare(System.Action<Activator_SC> set)
	{
		GameObject go = new GameObject("Bare");
		Activator_SC a = go.AddComponent<Activator_SC>();
		a.Targets = new State_Controller[] { Lamp() };
		a.TargetsDeact = new State_Controller[0];
		set(a);
		go.AddComponent<Activator_SM>();
		Host.Run(1);
		return a;
	}

	static void Level()
	{
		Fresh.World();
		Host.Load(2);
		Host.Run(2);
	}

	[Fact]
	public void SwitchSendsOnAndOffToItsTargetsInvertedToo()
	{
		Fresh.World();
		Lamp_SC t = Lamp(), d = Lamp();
		Activator_SC a = Levels.Switch(Vector3.zero, t);
		a.TargetsDeact = new State_Controller[] { d };
		Host.Run(1);
		// Targets get on then off and TargetsDeact the opposite; InvertActivation swaps both.
		a.Get_Msg("on", null);
		a.Get_Msg("off", null);
		a.InvertActivation = true;
		a.Get_Msg("on", null);
		a.Get_Msg("off", null);
		Assert.Equal("+--+", t.got);
		Assert.Equal("-++-", d.got);
	}

	[Fact]
	public void SwitchCountsBodiesInAndOutDivingToo()
	{
		Level();
		Lamp_SC t = Lamp(), u = Lamp();
		Activator_SC a = Levels.Switch(Vector3.zero, t), b = Levels.Switch(Vector3.zero, u);
		// a stays on while any body is inside: two enter, and off is sent only when the last
		// leaves.
		a.MustStayOn = true;
		b.PushTime = 0.5f;
		Host.Run(1);
		Collider x = Body(9), y = Body(21);
		a.SendMessage("OnTriggerEnter", x);
		a.SendMessage("OnTriggerEnter", y);
		a.SendMessage("OnTriggerExit", x);
		Assert.Equal("+", t.got);
		a.SendMessage("OnTriggerExit", y);
		Assert.Equal("+-", t.got);
		// b has a 0.5 s push time; it turns off once its body has left and 40 frames pass, then
		// turns on again for a new body.
		b.SendMessage("OnTriggerEnter", y);
		b.SendMessage("OnTriggerExit", y);
		Host.Run(40);
		b.SendMessage("OnTriggerEnter", x);
		Assert.Equal("+-+", u.got);
	}

	[Fact]
	public void TimedSwitchesReleaseOrReArmAndOneShotsFireOnce()
	{
		Fresh.World();
		Lamp_SC t = Lamp(), u = Lamp(), o = Lamp();
		Activator_SC a = Levels.Switch(Vector3.zero, t), b = Levels.Switch(Vector3.zero, u), once = Levels.Switch(Vector3.zero, o);
		a.PushTime = b.PushTime = once.PushTime = 1;
		b.MustStayOn = once.ActivateOnce = true;
		Host.Run(1);
		// a goes on and off. b, held by a body with MustStayOn, sends on again after its 1 s. once
		// goes off after its second and ignores the later on.
		a.Get_Msg("on", null);
		a.Get_Msg("off", null);
		b.SendMessage("OnTriggerEnter", Body(8));
		once.Get_Msg("on", null);
		Host.Run(70);
		once.Get_Msg("on", null);
		Assert.Equal("+-", t.got);
		Assert.Equal("++", u.got);
		Assert.Equal("+-", o.got);
	}

	[Fact]
	public void ShotTurnsOnAShootableSwitchWithoutFxOrAudio()
	{
		Fresh.World();
		Activator_SC a = Bare((s) => { s.Shootable = true; s.SpecialSound = Levels.Sound("Ding"); });
		Lamp_SC t = (Lamp_SC)a.Targets[0];
		// FALL damage leaves the shootable switch alone; CRUSH turns it on and plays SpecialSound.
		new Damage { Type = DAMAGE_TYPE.FALL }.SendHit(a, null, null);
		Assert.Equal("", t.got);
		new Damage { Type = DAMAGE_TYPE.CRUSH }.SendHit(a, null, null);
		Assert.Equal("+", t.got);
		Assert.Same(a.SpecialSound.Clip, a.GetComponent<AudioSource>().clip);
	}

	[Fact]
	public void KeySwitchTakesCharliesKeyAndFreesHim()
	{
		Level();
		GameObject key = new GameObject("Key");
		// The key object stays hidden until Charlie, holding the matching key, enters. He then
		// becomes the switch's current activator and the key-set sound plays; leaving clears the
		// activator.
		Activator_SC a = Bare((s) => { s.NeedsCharlieActivation = true; s.NeedsKey = "gear"; s.KeyObject = key; });
		Assert.False(key.activeSelf);
		Charlie_SC c = Charlie_SC.instance;
		c.CurrentKey = "gear";
		a.SendMessage("OnTriggerEnter", c.collider);
		Assert.True(key.activeSelf && a.IsAvailable());
		Assert.Same(a, c.CurrentActivator);
		Assert.Same(Game_SC.instance.Sounds.KeySetSound.Clip, a.GetComponent<AudioSource>().clip);
		a.SendMessage("OnTriggerExit", c.collider);
		Assert.Null(c.CurrentActivator);
	}

	[Fact]
	public void PlatformCarriesItsRiderUpAndBack()
	{
		Fresh.World();
		// The platform runs from height 0 to 4, and the rider stands at 1.
		FlyingPlatform_SC p = Levels.Platform(new Vector3(10, 0, 0), new Vector3(10, 4, 0));
		GameObject r = Levels.Obj("Rider", new Vector3(10, 1, 0));
		Levels.Box(r, Vector3.one, 9);
		r.AddComponent<PlatformFollower>();
		Host.Run(2);
		// Touching parents the rider to the platform; after 60 frames it has risen about 2.
		p.SendMessage("OnCollisionEnter", new Collision(r.collider));
		p.Get_Msg("on", null);
		Host.Run(60);
		Assert.Same(p.transform, r.transform.parent);
		Assert.InRange(r.transform.position.y, 2.9f, 3.1f);
		Host.Run(61);
		// After 121 frames the rider steps off at 5, one above the platform's end, and stays there
		// while the platform returns near 0.
		p.SendMessage("OnCollisionExit", new Collision(r.collider));
		Host.Run(120);
		Assert.Null(r.transform.parent);
		Assert.Equal(5f, r.transform.position.y, 2);
		Assert.InRange(p.transform.position.y, 0f, 0.2f);
	}

	[Fact]
	public void PlatformStoppingStillLosesItsVelocity()
	{
		Fresh.World();
		FlyingPlatform_SC p = Levels.Platform(Vector3.zero, Vector3.up);
		// A once platform at half speed drops any velocity set on its rigidbody and ends at rest.
		p.Once = true;
		p.Speed = 0.5f;
		Host.Run(2);
		p.Get_Msg("on", null);
		p._rigidbody.velocity = Vector3.up;
		Host.Run(40);
		Assert.Equal(Vector3.zero, p._rigidbody.velocity);
	}

	[Fact]
	public void OncePlatformGoesBackFromEndOnTheNextOn()
	{
		Fresh.World();
		FlyingPlatform_SC p = Levels.Platform(Vector3.zero, Vector3.up * 4);
		p.Once = true;
		Host.Run(2);
		p.Get_Msg("on", null);
		// At the end, a second on sends the platform back: one frame later it is within 0.1 of the
		// end, and 130 frames bring it to 0.
		Host.Run(130);
		p.Get_Msg("on", null);
		Host.Run(1);
		Assert.InRange(p.transform.position.y, 3.9f, 4f);
		Host.Run(130);
		Assert.Equal(0f, p.transform.position.y, 3);
	}
}
