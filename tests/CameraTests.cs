/*
 * Drives Camera_SC through its states in Level1: following Charlie, the switch cinematic, and the
 * pivot trigger with its saved and restored modes. Rig and Pivot store the camera and Charlie in
 * static fields for each test to use. Near compares positions to within 0.05, and In compares the
 * camera's current state.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
	static Camera_SC cam;
	static Charlie_SC charlie;
	
	// The level, with its camera and Charlie
	static void Rig()
	{
		// Sixty ticks after loading give the level time to create the camera and Charlie instances
		// read below.
		Fresh.World();
		Host.Load("Level1");
		Host.Run(60);
		cam = Camera_SC.instance;
		charlie = Charlie_SC.instance;
	}
	
	static void Near(Vector3 a, Vector3 b)
	{
		Assert.True((a - b).magnitude < 0.05f, a + " != " + b);
	}
	
	static void In(Camera_SM.STATES s)
	{
		Assert.Equal(s, (Camera_SM.STATES)cam.current_state);
	}
	
	// The level with a pivot trigger entered from the Backward layout
	static GameObject Pivot()
	{
		Rig();
		// The trigger is built inactive so that its Pivot child at (10, 3, 10) exists before
		// PivotCameraTrigger is added and the object is activated.
		GameObject t = Levels.Obj("PivotTrigger", Vector3.zero);
		t.SetActive(false);
		Levels.Obj("Pivot", new Vector3(10, 3, 10), t.transform);
		t.AddComponent<PivotCameraTrigger>();
		t.SetActive(true);
		// CamB selects the Backward layout before Charlie enters, so the pivot tests can check
		// that the backward offset is kept.
		charlie.Get_Msg("CamB", null);
		Host.Run();
		t.SendMessage("OnTriggerEnter", charlie.collider);
		return t;
	}
	
	[Fact]
	public void FollowsCharlieNormalThenVertical()
	{
		Rig();
		Transform c = cam.maincamera.transform;
		In(Camera_SM.STATES.FOLLOW_CHARLIE);
		charlie.transform.position = new Vector3(5, 0, 0);
		Host.Run();
		// One tick after Charlie moves to x = 5, the camera is expected between 0 and 4, trailing
		// behind rather than jumping there.
		Assert.True(cam.transform.position.x > 0 && cam.transform.position.x < 4);
		Host.Run(120);
		// After 120 ticks the main camera is expected at Charlie's position plus PlayDolly,
		// pitched 23 degrees; the vertical mode pitches it to 36.
		Near(c.position, charlie.transform.position + cam.Config.PlayDolly);
		Assert.Equal(23, c.eulerAngles.x, 1);
		
		charlie.Get_Msg("CamV", null);
		Host.Run(120);
		In(Camera_SM.STATES.FOLLOW_CHARLIE_VERTICAL);
		Assert.Equal(36, c.eulerAngles.x, 1);
	}
	
	[Fact]
	public void SwitchCinematicLooksAtTargetThenBackToSavedMode()
	{
		Rig();
		Activator_SC s = GameObject.Find("Switch").GetComponent<Activator_SC>();
		Transform p = s.Targets[0].transform;
		s.ApplyCinematic = true;
		charlie.Get_Msg("CamV", null);
		s.Get_Msg("on", null);
		// Timeline: after 61 ticks the switch is moving to the cinematic and the camera looks at
		// the target; 90 ticks later the camera is on the target; after 100 more the cinematic is
		// returning; 62 ticks after that the saved vertical mode is back.
		Host.Run(61);
		Assert.Equal((byte)Activator_SM.STATES.MOVE_TO_CINEMATIC, s.current_state);
		In(Camera_SM.STATES.LOOK_AT_THIS);
		Host.Run(90);
		Assert.Equal((byte)Activator_SM.STATES.CINEMATIC_ACTIVATE, s.current_state);
		Near(cam.transform.position, p.position);
		Host.Run(100);
		Assert.Equal((byte)Activator_SM.STATES.CINEMATIC_RETURN, s.current_state);
		In(Camera_SM.STATES.LOOK_AT_THIS);
		Host.Run(62);
		In(Camera_SM.STATES.FOLLOW_CHARLIE_VERTICAL);
		Near(cam.transform.position, charlie.transform.position);
		Assert.True(Game_SC.GameplayOn);
	}
	
	[Fact]
	public void PivotTurnsAndResetsTheDollyAndTemporaryModesAreNotSaved()
	{
		GameObject t = Pivot();
		Host.Run(70);
		In(Camera_SM.STATES.PIVOT_CAMERA);
		// A yaw of 45 degrees is the bearing from the trigger at the origin to the pivot at x =
		// 10, z = 10.
		Assert.Equal(45, cam.Config.Dolly.eulerAngles.y, 1);
		Near(cam.maincamera.transform.localPosition, cam.Config.PlayDolly + Vector3.back * cam.Config.BackwardOffset);
		t.SendMessage("OnTriggerExit", charlie.collider);
		Host.Run(30);
		// Thirty ticks after Charlie leaves the trigger, the dolly must be unrotated again.
		Assert.Equal(Quaternion.identity, cam.Config.Dolly.localRotation);
		
		cam.SaveMode();
		// A target is set so that LookAtThis and SnapToThis have an object to act on.
		cam.TargetedObject = t.transform;
		foreach(string m in new string[] { "CharlieIsDead", "NoMove", "LookAtThis", "SnapToThis" })
		{
			cam.Get_Msg(m, null);
			cam.SaveMode();
			// None of the four temporary modes may replace the saved mode, so LastMode stays
			// PIVOT_CAMERA and the LastMode message returns to it.
			Assert.Equal((byte)Camera_SM.STATES.PIVOT_CAMERA, cam.LastMode);
		}
		cam.Get_Msg("LastMode", null);
		In(Camera_SM.STATES.PIVOT_CAMERA);
	}
	
	[Fact]
	public void APivotLeftEarlyStaysTurnedBackAndASecondKeepsTheLayout()
	{
		GameObject t = Pivot();
		Host.Run(5);
		// Leaving after only five ticks still ends with the dolly unrotated; on a second entry,
		// 120 ticks later, the Backward offset must still be in place.
		t.SendMessage("OnTriggerExit", charlie.collider);
		Host.Run(60);
		Assert.Equal(Quaternion.identity, cam.Config.Dolly.localRotation);
		t.SendMessage("OnTriggerEnter", charlie.collider);
		Host.Run(120);
		Near(cam.maincamera.transform.localPosition, cam.Config.PlayDolly + Vector3.back * cam.Config.BackwardOffset);
	}
}
