using UnityEngine;
using Drakkar;

public static partial class Levels
{
	public static Camera_SC Camera(Vector3 at)
	{
		GameObject go = Obj("Main Camera", at);
		go.SetActive(false);
		UnityEngine.Camera cam = go.AddComponent<UnityEngine.Camera>();
		Camera_SC c = go.AddComponent<Camera_SC>();
		c.maincamera = cam;
		c.FollowDampening = 5;
		c.AngleDampening = 5;
		c.Config = new CameraConfig();
		c.Config.Dolly = go.transform;
		c.Config.CinematicTransition = Linear();
		go.AddComponent<Camera_SM>();
		go.SetActive(true);
		return c;
	}
}
