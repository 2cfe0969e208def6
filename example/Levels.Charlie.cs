/*
 * Builds Charlie and the objects he spawns as plain GameObjects in code. CharliePrefabs makes the
 * six templates once and caches them; Spawner gives the same array to the pool, and Charlie()
 * wires entries of it into his ragdoll, blades, guns and traps, so both use the very same objects.
 * Charlie() builds everything under an inactive root and switches it on last, after Charlie_SM has
 * been added.
 */
using UnityEngine;
using Drakkar;

public static partial class Levels
{
	// What Charlie spawns, for the level's pool: impact, debris, trail, ragdoll, trap, trap FX
	static GameObject[] charliePrefabs = new GameObject[0];
	
	public static GameObject[] CharliePrefabs()
	{
		// The cache counts as valid only while its first template still exists; a destroyed Unity
		// object tests false, so once it is gone the whole set is built again.
		if(charliePrefabs.Length > 0 && charliePrefabs[0]) return charliePrefabs;
		GameObject impact = Prefab("Impact");
		impact.AddComponent<SphereCollider>().isTrigger = true;
		Impact i = impact.AddComponent<Impact>();
		i.damage = new Damage();
		i.damage.Type = DAMAGE_TYPE.CUT;
		i.CallSequencer = "";
		GameObject trail = Prefab("Trail");
		trail.AddComponent<LineRenderer>();
		GameObject rag = Prefab("Ragdoll");
		RagdollHelper r = rag.AddComponent<RagdollHelper>();
		r.Head = Obj("Head", Vector3.up * 1.8f, rag.transform).transform;
		r.LeftArm = Obj("LeftArm", Vector3.up, rag.transform).transform;
		r.RightArm = Obj("RightArm", Vector3.up, rag.transform).transform;
		r.LeftLeg = Obj("LeftLeg", Vector3.zero, rag.transform).transform;
		r.RightLeg = Obj("RightLeg", Vector3.zero, rag.transform).transform;
		r.ImpactPoints = new Rigidbody[] { r.Head.gameObject.AddComponent<Rigidbody>() };
		// Charlie() reads this array by index: 0 impact, 1 debris, 2 trail, 3 ragdoll, 4 trap, 5
		// trap FX.
		return charliePrefabs = new GameObject[] { impact, Prefab("Debris"), trail, rag, Prefab("Trap"), Prefab("TrapFX") };
	}
	
	/// <summary>
	/// Templates stay inactive, so their components do not wake and nothing of them shows in the
	/// scene.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject go = Obj(name, Vector3.zero);
		go.SetActive(false);
		return go;
	}
	
	// Charlie as his prefab holds him: body, clips, meshes, weapons, sounds and HUD drawers
	public static Charlie_SC Charlie(Vector3 at)
	{
		GameObject[] p = CharliePrefabs();
		GameObject go = Obj("Charlie", at);
		// Kept inactive while it is assembled: components added to an inactive object wake only
		// when it is switched on at the end, and by then every field below is set.
		go.SetActive(false);
		go.layer = 9;
		CapsuleCollider body = go.AddComponent<CapsuleCollider>();
		body.center = Vector3.up;
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.constraints = RigidbodyConstraints.FreezeRotation;
		rb.mass = 50;
		Animation a = go.AddComponent<Animation>();
		// The attack names include Charlie_SC.AttacksWeapon's defaults, Attack1 to Attack5.
		foreach(string clip in new string[] { "Idle", "Run", "JumpA", "JumpB", "JumpC", "JumpD", "Push", "Lever", "Knockback", "Att6_A", "Att6_B", "Att6_C", "Attack1", "Attack2", "Attack3", "Attack4", "Attack5", "Hit1", "Hit2", "Hit3", "Hit4", "Hit5", "Fire", "Energy" })
			a.AddClip(clip, 0.4f);
		go.AddComponent<AudioSource>();
		go.AddComponent<AudioSource>();
		go.AddComponent<RootMove>();
		LidsDriver lids = go.AddComponent<LidsDriver>();
		lids.EyeControl = Obj("EyeControl", at, go.transform).transform;
		lids.LeftEye = Obj("LeftEye", at, go.transform).AddComponent<MeshRenderer>();
		lids.RightEye = Obj("RightEye", at, go.transform).AddComponent<MeshRenderer>();
		
		Charlie_SC c = go.AddComponent<Charlie_SC>();
		// MeshRoot carries the renderer, fire points, blades, guns and beams; PuppetProperties
		// uses it as both hit spot and mesh root.
		Transform root = c.MeshRoot = Obj("MeshRoot", at, go.transform).transform;
		c.Head = Obj("Head", at + Vector3.up * 1.8f, go.transform).transform;
		c.ImpactWavePoint = Obj("ImpactWavePoint", at + Vector3.forward, root).transform;
		c.CharlieMaterial = new Material((Shader)null);
		c.Meshes = new Renderer[] { root.gameObject.AddComponent<MeshRenderer>() };
		c.Ragdoll = p[3];
		
		// Properties, Weapons and Sounds come from Charlie_SC's field initializers, so they are
		// filled in place here.
		PuppetProperties pp = c.Properties;
		pp.Energy = 100;
		pp.PainThreshold = 10;
		GameObject fire = Obj("Fire", at, go.transform);
		pp.FireFX = fire.AddComponent<ParticleSystem>();
		pp.FireFX.playOnAwake = false;
		pp.FireSFX = fire.AddComponent<AudioSource>();
		pp.HitSpot = pp.MeshRoot = root;
		
		CharlieWeapons w = c.Weapons;
		// One bit per layer, 8, 10, 11, 19 and 26, gives a mask of 67636480; in Level() 10 is the
		// floor's layer and 8 the flying platform's.
		w.GunLayers = (1 << 8) | (1 << 10) | (1 << 11) | (1 << 19) | (1 << 26);
		w.TrapSpawnFX = p[5];
		// The array sizes match the groups in BONUS_TYPE: five blades, four guns, four energy
		// weapons and seven traps.
		w.WeaponsCut = new Weapon[5];
		w.Weapons = new WeaponConfig[5];
		for(int i = 0; i < 5; i++)
		{
			w.WeaponsCut[i] = Obj("Blade" + i, at + Vector3.up, root).AddComponent<Weapon>();
			w.WeaponsCut[i].Impact = p[0];
			w.Weapons[i] = new WeaponConfig();
		}
		w.Guns = new GunConfig[4];
		for(int i = 0; i < 4; i++)
		{
			GunConfig g = w.Guns[i] = new GunConfig();
			// Positions are world ones offset from at; each gun gets its own pair of muzzles 0.3
			// to either side, 1 up and 0.5 ahead.
			g.RightFire = Obj("RightFire", at + new Vector3(0.3f, 1, 0.5f), root).transform;
			g.LeftFire = Obj("LeftFire", at + new Vector3(-0.3f, 1, 0.5f), root).transform;
			g.rightHandSpawned = Obj("Gun" + i, at + Vector3.up, root);
			g.ShotSound = new SoundFX[] { Sound("Shot") };
			g.Debris = p[1];
			g.Trail = p[2];
			g.damage.Type = DAMAGE_TYPE.GUN;
		}
		w.Energy = new EnergyConfig[4];
		for(int i = 0; i < 4; i++)
		{
			GameObject beam = Obj("Beam" + i, at + Vector3.up, root);
			beam.AddComponent<BoxCollider>().isTrigger = true;
			beam.AddComponent<LineRenderer>();
			EnergyBeamHandler b = beam.AddComponent<EnergyBeamHandler>();
			b.flare = Obj("Flare", at + Vector3.up, beam.transform);
			b.flare.AddComponent<MeshRenderer>();
			w.Energy[i] = new EnergyConfig();
			w.Energy[i].Beam = b;
			w.Energy[i].damage.Type = DAMAGE_TYPE.ELECTROCUTE;
		}
		w.Traps = new TrapConfig[7];
		for(int i = 0; i < 7; i++)
		{
			w.Traps[i] = new TrapConfig();
			w.Traps[i].Prefab = p[4];
			w.Traps[i].Instant = i == 2 || i == 5;
		}
		
		CharlieSoundSet s = c.Sounds;
		s.Steps = new SoundFX[] { Sound("Step") };
		s.Jumps = new SoundFX[] { Sound("Jump") };
		s.AttacksSmall = new SoundFX[] { Sound("AttackSmall") };
		s.AttacksMed = new SoundFX[] { Sound("AttackMed") };
		s.AttacksBig = new SoundFX[] { Sound("AttackBig") };
		s.Hits = new SoundFX[] { Sound("Hit") };
		s.Deaths = new SoundFX[] { Sound("Death") };
		s.Falls = new SoundFX[] { Sound("Fall") };
		
		c.WeaponGUIControl = Obj("WeaponDrawer", at, go.transform).AddComponent<ItemDrawerControl>();
		// The trap drawer's Message is SetTrap, the message Charlie_SC.HandleTrapChange also sends
		// for a pad drop.
		c.TrapGUIControl = Obj("TrapDrawer", at, go.transform).AddComponent<ItemDrawerControl>();
		c.TrapGUIControl.Message = "SetTrap";
		go.AddComponent<Charlie_SM>();
		go.SetActive(true);
		return c;
	}
}
