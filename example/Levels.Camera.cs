using UnityEngine;
using Drakkar;

public static partial class Levels
{
	// The camera rig: Camera_SC on the root (the point it frames), the dolly (Config.Dolly) under
	// it, the "Main Camera" on the dolly
	public static Camera_SC Camera(Vector3 at)
	{
		GameObject go = Obj("Camera", at);
		go.SetActive(false);
		Transform dolly = Obj("Dolly", at, go.transform).transform;
		Camera_SC c = go.AddComponent<Camera_SC>();
		c.maincamera = Obj("Main Camera", at, dolly).AddComponent<UnityEngine.Camera>();
		c.FollowDampening = 5;
		c.AngleDampening = 5;
		c.Config = new CameraConfig();
		c.Config.Dolly = dolly;
		c.Config.CinematicTransition = Linear();
		go.AddComponent<Camera_SM>();
		go.SetActive(true);
		return c;
	}
}
