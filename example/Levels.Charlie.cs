using UnityEngine;
using Drakkar;

public static partial class Levels
{
	// Charlie as his prefab holds him: body, meshes, weapons, sounds and HUD drawers
	public static Charlie_SC Charlie(Vector3 at)
	{
		GameObject go = Obj("Charlie", at);
		go.layer = 9;
		Rigidbody r = go.AddComponent<Rigidbody>();
		Animation a = go.AddComponent<Animation>();
		foreach(string clip in new string[] { "Idle", "Run", "JumpA", "JumpB", "JumpC", "JumpD", "Push", "Lever", "Knockback", "Att6_A", "Att6_B", "Att6_C", "Attack1", "Attack2", "Attack3", "Attack4", "Attack5", "Hit1", "Hit2", "Hit3", "Hit4", "Hit5" })
			a.AddClip(clip, 0.5f);
		go.AddComponent<AudioSource>();
		go.AddComponent<AudioSource>();
		go.AddComponent<RootMove>();
		LidsDriver lids = go.AddComponent<LidsDriver>();
		lids.EyeControl = Obj("EyeControl", at, go.transform).transform;
		lids.LeftEye = Obj("LeftEye", at, go.transform).AddComponent<MeshRenderer>();
		lids.RightEye = Obj("RightEye", at, go.transform).AddComponent<MeshRenderer>();
		go.SetActive(false);
		Charlie_SC c = go.AddComponent<Charlie_SC>();
		c.MeshRoot = Obj("MeshRoot", at, go.transform).transform;
		c.Head = Obj("Head", at + Vector3.up * 1.8f, go.transform).transform;
		c.ImpactWavePoint = Obj("ImpactWavePoint", at + c.MeshRoot.forward, go.transform).transform;
		c.CharlieMaterial = new Material((Shader)null);
		c.Meshes = new Renderer[] { c.MeshRoot.gameObject.AddComponent<MeshRenderer>() };
		c.Properties.Energy = 100;
		c.Properties.PainThreshold = 10;
		go.AddComponent<Charlie_SM>();
		go.SetActive(true);
		return c;
	}
}
