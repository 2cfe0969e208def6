/*
 * Checks boss parts, damage carriers and the fire effect against hand-built objects rather than a
 * loaded level. Off, On and Add let a test attach and configure components while an object is
 * inactive and then switch it on. Leg builds a part with 10 energy on a chosen layer, and Hit
 * delivers one Damage of a given type and size through SendHit.
 */
using UnityEngine;
using Drakkar;
using Xunit;
using D = DAMAGE_TYPE;

public class BossDamageTests
{
	/// <summary>
	/// The object starts inactive so that the components added to it are configured before On
	/// activates it.
	/// </summary>
	internal static GameObject Off(string n) { GameObject g = new GameObject(n); g.SetActive(false); return g; }
	internal static void On(params GameObject[] gs) { foreach(GameObject g in gs) g.SetActive(true); }
	internal static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }
	static Material Mat(string n) { return new Material((Shader)null) { name = n }; }
	/// <summary>
	/// Reads the shared material's name, which is how the tests tell the Skin, Hit and Freeze
	/// materials apart.
	/// </summary>
	static string Skin(Component c) { return c.renderer.sharedMaterial.name; }
	static void Hit(State_Controller c, D t, float d) { new Damage { Type = t, BaseDamage = d }.SendHit(c, null, null); }
	
	// A boss leg: a collider and a mesh with Hit and Freeze skins
	internal static BossPart_SC Leg(State_Controller boss = null, int layer = 0)
	{
		GameObject go = Off("Leg");
		Levels.Box(go, Vector3.one, layer);
		Add<MeshRenderer>(go).sharedMaterial = Mat("Skin");
		Add<SkinSwitcher>(go).Skins = new[] { Mat("Hit"), Mat("Freeze") };
		BossPart_SC p = Add<BossPart_SC>(go); p.BossPart = 2; p.Boss = boss;
		p.Properties = new PuppetProperties { Energy = 10, HitSpot = go.transform };
		Add<BossPart_SM>(go); On(go);
		return p;
	}
	
	[Fact]
	public void BossPartFlashesFreezesAndReportsItsDeath()
	{
		Fresh.World();
		// The HitCut object is handed to the spawner so that HitVFX can later be checked through
		// its pool.
		GameObject fx = Off("HitCut"); Levels.Spawner(fx);
		State_Controller boss = Add<State_Controller>(new GameObject("Boss")); BossPart_SC leg = Leg(boss);
		Host.Run();
		// A cut switches the part to the Hit skin, and eight ticks later it is back on Skin; once
		// frozen, the Freeze skin remains after the same eight ticks.
		Hit(leg, D.CUT, 3);
		Assert.Equal("Hit", Skin(leg));
		Host.Run(8);
		Assert.Equal("Skin", Skin(leg));
		leg.Get_Msg("Frozen", null); Hit(leg, D.CUT, 3);
		Host.Run(8);
		Assert.Equal("Freeze", Skin(leg));
		Hit(leg, D.FIRE, 60); Hit(leg, D.FRAGGED, 60);
		// After the two 3-point cuts and the fire and fragging hits, 1.8 energy is expected to
		// remain.
		Assert.Equal(1.8f, leg.Properties.CurrentEnergy, 3);
		leg.Properties.HitVFX(D.CUT);
		Assert.True(D_MainSpawner.instance.pools[fx][0].activeSelf);
		// A final gun hit frags the part, which then reports its BossPart number 2 in the boss's
		// P1 and deactivates.
		Hit(leg, D.GUN, 10);
		Assert.True(leg.Properties.IsFragged() && boss.Params.P1 == 2 && !leg.gameObject.activeSelf);
	}
	
	[Fact]
	public void DamageDeliveryHitsWhatItTouches()
	{
		Fresh.World();
		// The sequencer object sits at x = 1, the bullet's target. The slash calls that sequencer,
		// the area deals 60 fire damage and the bullet explodes into boom.
		GameObject seq = new GameObject("Seq"), slash = Off("Slash"), beam = Off("Beam"), go = Off("Bullet"), boom = Off("Boom"), area = new GameObject("Area");
		Add<Animation>(seq).AddClip("Seq", 1); Add<Sequencer>(seq);
		seq.transform.position = Vector3.right;
		Add<SphereCollider>(slash);
		Impact im = Add<Impact>(slash); im.damage = new Damage { BaseDamage = 1 }; im.CallSequencer = "Seq";
		Add<DamageArea>(area).damage = new Damage { Type = D.FIRE, BaseDamage = 60 };
		Add<LineRenderer>(beam); Add<BoxCollider>(beam);
		EnergyBeamHandler e = Add<EnergyBeamHandler>(beam); e.Speed = 0.05f; e.flare = new GameObject("Flare"); e.damage = im.damage;
		Add<MeshRenderer>(e.flare);
		Add<Rigidbody>(go).useGravity = false;
		Bullet b = Add<Bullet>(go); b.Speed = 10; b.Target = seq.transform; b.Wielder = area; b.Explosion = boom; b.MaxTime = 0.51f;
		Levels.Spawner();
		// The first leg is on layer 0 and the player leg on layer 9; both start with 10 energy.
		BossPart_SC leg = Leg(), player = Leg(null, 9);
		On(beam, go);
		e.SetLength(6);
		Host.Run(5);
		area.SendMessage("OnTriggerStay", leg.collider);
		GameObject s = D_MainSpawner.spawn(slash);
		s.SendMessage("OnTriggerEnter", leg.collider);
		s.SendMessage("OnTriggerEnter", player.collider);
		beam.SendMessage("OnTriggerStay", player.collider);
		// The slash is expected to deal its 1 point of damage to the player leg, leaving 9, and
		// the leg on layer 0 must finish at 8.
		Assert.True(seq.animation.isPlaying && s.collider.enabled && player.Properties.CurrentEnergy == 9);
		Assert.Equal(8, leg.Properties.CurrentEnergy, 3);
		// SetLength(6) centres the beam collider at z = 3, half the length. The texture offset of
		// 0.25 matches five ticks at Speed 0.05.
		Assert.Equal(3, beam.GetComponent<BoxCollider>().center.z);
		Assert.Equal(0.25f, beam.renderer.material.GetTextureOffset("_MainTex").y);
		// The bullet must be moving at Speed 10 along +x, toward the sequencer at x = 1.
		Assert.Equal(10, go.rigidbody.velocity.x, 3);
		seq.SetActive(false);
		Host.Run(4);
		// Turning the sequencer off must disable the slash collider and take the bullet down, with
		// a boom spawned from the first sub-spawner's pool.
		Assert.True(!s.collider.enabled && !go.activeSelf && D_MainSpawner.SubSpawner[0].pools[boom][0].activeSelf);
		b.Target = null;
		On(go);
		// With no target, the bullet hits the layer-10 box and is still active after 25 ticks, but
		// gone after the 26th.
		go.SendMessage("OnTriggerEnter", Levels.Box(area, Vector3.one, 10));
		Host.Run(25); Assert.True(go.activeSelf);
		Host.Run(); Assert.False(go.activeSelf);
		On(go); go.SendMessage("OnTriggerEnter", player.collider);
		Assert.False(go.activeSelf);
	}
	
	[Fact]
	public void SteadyFireKeepsTheFireEffectOn()
	{
		Fresh.World();
		GameObject f = Off("Fire");
		PuppetProperties p = new PuppetProperties { FireFX = Add<ParticleSystem>(f), FireSFX = Add<AudioSource>(f) };
		// Over 90 ticks of steady fire hits, the fire particles must report as playing after every
		// HandleFire.
		for(int i = 0; i < 90; i++) { p.HitVFX(D.FIRE); Host.Run(); p.HandleFire(); Assert.True(p.FireFX.isPlaying); }
	}
}
