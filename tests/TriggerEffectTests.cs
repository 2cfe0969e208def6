/*
 * Three xUnit tests build GameObjects on a fresh world and check that level components react as
 * expected. Each test starts with Fresh.World() and then wires components onto new objects. After
 * that it sends Unity messages or advances time with Host.Run, and asserts on component state,
 * singletons or drawn gizmo counts. The helpers Off, Add, On and Leg come from BossDamageTests
 * through the static import. The player (Charlie_SC.instance) and the camera (Camera_SC.instance)
 * are singletons shared across these steps.
 */
using UnityEngine;
using Drakkar;
using Xunit;
using static BossDamageTests;
using S = Camera_SM.STATES;

public class TriggerEffectTests
{
	/// <summary>
	/// Creates a new GameObject named n and parents it to p. Its local position is zeroed, so it
	/// sits at the parent's origin. The transform is returned so a caller can chain on it, as with
	/// .position when the pivot is built.
	/// </summary>
	static Transform Child(string n, GameObject p) { Transform t = new GameObject(n).transform; t.parent = p.transform; t.localPosition = Vector3.zero; return t; }
	/// <summary>
	/// Chooses the payload by message name. Names containing "Trigger" receive the player's
	/// collider itself; the others (OnCollisionEnter/Exit) receive a Collision that wraps it.
	/// Either way the message appears to come from the player.
	/// </summary>
	static void Send(GameObject g, string m) { Collider c = Charlie_SC.instance.collider; g.SendMessage(m, m.Contains("Trigger") ? c : new Collision(c)); }
	
	[Fact]
	public void LevelTriggersReachTheirTargets()
	{
		Fresh.World(); Host.Load("Level1");
		Charlie_SC c = Charlie_SC.instance; Camera_SC cam = Camera_SC.instance;
		// enemy is built with the GameObject constructor, so it starts active. It is disabled
		// before the long run that precedes the TO_END check on the platform.
		GameObject fx = Off("Fx"), ping = Off("Ping"), enemy = new GameObject("Enemy"), cs = Off("Cams"), ps = Off("Pivot"), box = Off("Crate");
		Add<SoundFXPlay>(ping).Sfx = new[] { Levels.Sound("Ping") };
		Child("Camera", cs); Add<CustomCameraTrigger>(cs); Add<Stairs>(cs); Add<Refill>(cs).RefillFx = fx;
		Child("Pivot", ps).position = new Vector3(5, 0, 5); Add<PivotCameraTrigger>(ps);
		Add<Rigidbody>(box).useGravity = false; Pushable p = Add<Pushable>(box); p.sound = Add<AudioSource>(box);
		BossPart_SC leg = Leg();
		Add<Hazard_Activator>(leg.gameObject).Events = new[] { new HazardEvent { time = 0.1f, message = "Frozen" } };
		FlyingPlatform_SC f = Levels.Platform(Vector3.zero, Vector3.up);
		f.gameObject.SetActive(false); Add<CheckDeadActivation>(f.gameObject).CheckList = new[] { enemy };
		GameObject[] foes = { enemy }; Add<EnemyPrefabs>(cs).Enemy_Prefabs = foes;
		On(f.gameObject, cs, ps, box);
		Assert.Same(foes, EnemyPrefabs.Prefabs);
		p.sound.clip = AudioClip.Create("Slide", 5);
		Host.Run(10);
		Assert.True(leg.frozen && D_MainSpawner.spawn(ping).GetComponent<AudioSource>().isPlaying);
		// cs carries CustomCameraTrigger, Stairs and Refill at once, so this single enter
		// exercises all three. The assert after it covers Stairs and Refill, and the camera-state
		// assert covers CustomCameraTrigger.
		Send(cs, "OnTriggerEnter");
		Assert.True(c.OnStairs && D_MainSpawner.instance.pools[fx][0].activeSelf);
		// This exit comes from a collider on the enemy, not the player. The following assert
		// requires that OnStairs stays set.
		cs.SendMessage("OnTriggerExit", Add<BoxCollider>(enemy));
		Assert.True(c.OnStairs);
		Assert.Equal(S.CUSTOM_CAMERA, (S)cam.current_state);
		Send(ps, "OnTriggerEnter"); Send(box, "OnCollisionEnter");
		Assert.Equal(S.PIVOT_CAMERA, (S)cam.current_state);
		Assert.Same(box.transform, c.Pushable);
		// Gives the crate an upward component (y = 2), which must be 0 after the run.
		box.rigidbody.velocity = new Vector3(3, 2, 0);
		enemy.SetActive(false);
		Host.Run(62);
		Assert.True(p.sound.isPlaying && box.rigidbody.velocity.y == 0 && cam.Config.Dolly.localRotation != Quaternion.identity);
		Assert.Equal((byte)FlyingPlatform_SM.STATES.TO_END, f.current_state);
		// Leaving each volume in turn is expected to undo its effect: the dolly rotation returns
		// to identity, the stairs flag clears and the pushable is released.
		Send(ps, "OnTriggerExit"); Send(cs, "OnTriggerExit"); Send(box, "OnCollisionExit");
		Assert.True(cam.Config.Dolly.localRotation == Quaternion.identity && !c.OnStairs && c.Pushable == null);
	}
	
	[Fact]
	public void EffectsShowTheirResults()
	{
		Fresh.World(); Host.Load("Level1"); Host.Run();
		Camera main = Camera_SC.instance.maincamera;
		Player.SaveGame.HighQuality = true;
		GameObject sun = Off("Sun"), blob = Off("Blob"), rig = Off("Rig"), body = Off("Body"), trail = new GameObject("Trail");
		sun.transform.position = Vector3.up; sun.transform.rotation = Quaternion.Euler(90, 0, 0);
		Add<FogManager>(sun).FogColor = Color.gray; Add<Light>(sun); Add<DirLightParams>(sun);
		// The halo is a child of the main camera; its Pivot is its own transform.
		DrawHalo h = Add<DrawHalo>(Child("Halo", main.gameObject).gameObject); h.MinRange = 2; h.Pivot = h.transform;
		Add<MeshRenderer>(blob); Add<QuadMapper>(blob);
		// 1 << 10 is a mask selecting layer 10 only.
		ShadowBlob s = Add<ShadowBlob>(blob); s.Caster = sun.transform; s.Layers = 1 << 10;
		MaterialPulser m = Add<MaterialPulser>(rig); m.material = new Material((Shader)null);
		// The curve runs from 0 at time 0 to 1 at time 3.
		m.LuminosityChange = AnimationCurve.Linear(0, 0, 3, 1);
		m.InitialColor = Color.white;
		LidsDriver l = Add<LidsDriver>(rig); l.EyeControl = sun.transform;
		l.LeftEye = Add<MeshRenderer>(new GameObject("L")); l.RightEye = Add<MeshRenderer>(new GameObject("R"));
		Add<MeshRenderer>(rig); Add<CopyVisibility>(rig).Source = l.LeftEye;
		Animation an = Add<Animation>(rig);
		foreach(string a in new[] { "BulletT1", "BulletT2", "BulletT3", "Fly" }) an.AddClip(a, 1);
		Add<BulletTimeCamera>(rig).localCamera = Add<Camera>(rig);
		IntroCamera i = Add<IntroCamera>(rig); i.cam = rig.camera; i.anim = "Fly";
		Dissolver d = Add<Dissolver>(body); d.meshRenderer = Add<MeshRenderer>(body);
		d.particle = Add<ParticleSystem>(body); d.Shadow = s; d.Colliders = new[] { body };
		RagdollHelper r = Add<RagdollHelper>(body);
		r.ImpactPoints = new[] { Add<Rigidbody>(body) };
		r.Head = r.LeftArm = r.RightArm = r.LeftLeg = r.RightLeg = body.transform;
		GameObject spin = Off("Spin"); Add<Animation>(spin).AddClip("Loop", 2); Add<RandomAnimStartPoint>(spin).Anim = "Loop";
		On(sun, blob, rig, body, spin);
		h.SendMessage("OnBecameVisible");
		Assert.Equal(Color.gray, main.backgroundColor);
		// Euler(90, 0, 0) turns forward (0,0,1) into (0,-1,0), so a down-pointing light gives y =
		// -1.
		Assert.Equal(-1, Shader.GetGlobalVector("_dirL").y, 3);
		Assert.True(an.isPlaying && rig.camera.backgroundColor == Color.gray);
		// Disabling the body must make the impact rigidbody kinematic; re-enabling it must clear
		// that.
		body.SetActive(false); Assert.True(r.impact.isKinematic);
		On(body); Assert.False(r.impact.isKinematic);
		Add<GUITrail>(trail).FlyTo(D_DrakkarGUI.MainGUI.GetSprite("CoinTarget"), 0.5f, BONUS_TYPE.COIN);
		i.Show();
		Host.Run(91);
		Assert.NotEqual(0, spin.animation["Loop"].time);
		Assert.True(i.cam.enabled && !main.enabled && !Game_SC.GameplayOn);
		Assert.Equal(0, h.GetComponent<QuadMapper>().scale);
		Assert.Equal(0.05f, blob.transform.position.y, 3);
		Assert.Equal("RGBA(0.500, 0.500, 0.500, 1.000)", m.material.GetColor("_Color").ToString());
		Assert.True(!l.LeftEye.enabled && l.RightEye.enabled && !rig.renderer.enabled);
		Assert.True(d.particle.isPlaying && body.layer == LayerMask.NameToLayer("DynamicToStatic"));
		Assert.True(trail.transform.position.x == -8.2f && Player.SaveGame.Coins == 1);
		Host.Run(100);
		// After further frames the intro is over: the intro camera is off, main is back on,
		// gameplay resumes and the dissolved body is inactive.
		Assert.True(!i.cam.enabled && main.enabled && Game_SC.GameplayOn && !body.activeSelf);
	}
	
	[Fact]
	public void GizmosDrawArcsCapsulesAndComponents()
	{
		Fresh.World();
		DrakkarGizmos.DrawArc(Vector3.zero, Vector3.right * 10, 0.5f, Color.red, Vector3.up);
		Assert.Equal(0.782f, Host.GizmoLine.y, 3);
		DrakkarGizmos.DrawCapsule(Vector3.zero, Vector3.up, 0.5f, Color.red);
		Assert.True(Host.GizmoLines == 24 && Host.GizmoSpheres == 2);
		// Set before drawing so trigger components draw their gizmos.
		DrakkarTrigger.Gizmo = true;
		GameObject go = Off("Gizmos");
		Child("Camera", go); Child("Pivot", go); Add<SphereCollider>(go); Add<Impact>(go);
		Add<CustomCameraTrigger>(go); Add<PivotCameraTrigger>(go); Add<SH9Pivot>(go);
		Add<CheckDeadActivation>(go).CheckList = new[] { go };
		On(go);
		Levels.Switch(Vector3.one, Levels.Platform(Vector3.zero, Vector3.up)).Gizmo = true;
		Host.DrawGizmos();
		Assert.Equal(45, Host.GizmoLines);
	}
}
