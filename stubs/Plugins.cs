// Stands in for the MOGA controller plug-in (Moga_*) and the Play Game Services plug-in: a pad and a sign-in the host sets.
using UnityEngine;

public class Moga_Controller
{
	public void onResume() { }
}

public class Moga_ControllerManager : MonoBehaviour
{
	public static Moga_ControllerManager instance;
	public Moga_Controller mogaControllerManager = new Moga_Controller();
	public KeyCode p1ButtonA = KeyCode.JoystickButton0, p1ButtonB = KeyCode.JoystickButton1, p1ButtonX = KeyCode.JoystickButton2,
		p1ButtonY = KeyCode.JoystickButton3, p1ButtonL1 = KeyCode.JoystickButton4, p1ButtonR1 = KeyCode.JoystickButton5,
		p1ButtonSelect = KeyCode.JoystickButton6, p1ButtonStart = KeyCode.JoystickButton7, p1ButtonDPadUp = KeyCode.JoystickButton8,
		p1ButtonDPadDown = KeyCode.JoystickButton9, p1ButtonDPadLeft = KeyCode.JoystickButton10, p1ButtonDPadRight = KeyCode.JoystickButton11;
	void Awake() { instance = this; }
	public bool isControllerConnected() => Host.mogaOn;
	public bool isControllerMogaPro() => Host.mogaOn && Host.mogaPro;
}

public static class Moga_Input
{
	public static void RegisterMogaController()
	{
		if (Moga_ControllerManager.instance) return;
		var g = new GameObject("MogaControllerManager");
		Object.DontDestroyOnLoad(g);
		Moga_ControllerManager.instance = g.AddComponent<Moga_ControllerManager>();
	}
	public static bool GetKey(KeyCode k) => Host.mogaOn && Input.GetKey(k);
	public static bool GetKeyDown(KeyCode k) => Host.mogaOn && Input.GetKeyDown(k);
	public static bool GetKeyUp(KeyCode k) => Host.mogaOn && Input.GetKeyUp(k);
	public static float GetAxis(string a) => Input.GetAxis(a);
}

public static class PlayGameServices
{
	public static bool isSignedIn() => Host.SignedIn;
	/// <summary>
	/// Only logs the id here; the plug-in opens the leaderboard screen.
	/// </summary>
	public static void showLeaderboard(string id) => Debug.Log("PlayGameServices.showLeaderboard " + id);
}
