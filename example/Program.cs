using UnityEngine;
using Drakkar;

// The start: the host loads the first scene, runs frames and plays as a player would, printing
// what happens
public static class Program
{
	static string level, charlie, platform, button;
	
	public static void Main()
	{
		Host.Reset();
		Levels.Register();
		Host.Load(0);
		Run(1);
		
		Tap("GUI_Menu", "Play");
		Tap("GUI_Play", "Story");
		Say("Level list open: " + D_DrakkarGUI.Table["GUI_Levels"].gameObject.activeSelf);
		Tap("GUI_Levels", "1");
		Run(30);
		
		Touch(true, "MainGUI", "Pad", 2, 0);
		Run(30);
		Touch(false, "MainGUI", "Pad", 2, 0);
		Run(2);
		Say("Charlie ran to x = " + Charlie_SC.instance._transform.position.x.ToString("0.0"));
		Tap("MainGUI", "Jump");
		Run(60);
		
		GameObject.Find("Switch").SendMessage("OnTriggerEnter", Charlie_SC.instance.collider);
		Run(60);
		Say("Platform at y = " + GameObject.Find("Platform").transform.position.y.ToString("0.0"));
		
		Levels.Obj("Coin", Charlie_SC.instance.Head.position).AddComponent<GUITrail>().FlyTo(Game_SC.instance.s_CoinTarget, 0.5f, BONUS_TYPE.COIN);
		Run(40);
		Say("Coins: " + Player.SaveGame.Coins);
		
		Key(KeyCode.Escape);
		Say("Paused: time scale " + Time.timeScale);
		Tap("GUI_Pause", "Resume");
		Say("Resumed: time scale " + Time.timeScale);
		
		GameObject.Find("Exit").SendMessage("OnTriggerEnter", Charlie_SC.instance.collider);
		Run(2);
		Say("Level end: " + Resume_SC.instance.s_Monete.text + " coins, medal " + Resume_SC.instance.s_Medaglia.state);
		Tap("Resume_GUI", "Continue");
		Run(90);
	}
	
	// Frames, with a line for each scene load and each change of Charlie's, the switch's and the
	// platform's state
	public static void Run(int frames)
	{
		for(int i = 0; i < frames; i++)
		{
			Host.Run();
			Watch(ref level, Application.loadedLevelName, "Scene loaded: ");
			Charlie_SC c = Charlie_SC.instance;
			if(c) Watch(ref charlie, ((Charlie_SM.STATES)c.current_state).ToString(), "Charlie: ");
			Activator_SC a = Object.FindObjectOfType<Activator_SC>();
			if(a) Watch(ref button, ((Activator_SM.STATES)a.current_state).ToString(), "Switch: ");
			FlyingPlatform_SC p = Object.FindObjectOfType<FlyingPlatform_SC>();
			if(p) Watch(ref platform, ((FlyingPlatform_SM.STATES)p.current_state).ToString(), "Platform: ");
		}
	}
	
	static void Watch(ref string last, string now, string what)
	{
		if(last != now) Say(what + now);
		last = now;
	}
	
	static void Say(string s)
	{
		System.Console.WriteLine(s);
	}
	
	// The pointer on a sprite of a GUI, dx/dy GUI units from its centre (GUI units to pixels)
	public static void Touch(bool down, string gui, string sprite, float dx = 0, float dy = 0)
	{
		Vector3 p = D_DrakkarGUI.Table[gui].GetSprite(sprite).DrivenBy.Driver.localPosition + new Vector3(dx, dy, 0);
		float k = Screen.height / 10f;
		Host.Pointer(down, p.x * k + Screen.width / 2, p.y * k + Screen.height / 2);
	}
	
	public static void Tap(string gui, string sprite)
	{
		Touch(true, gui, sprite);
		Run(1);
		Touch(false, gui, sprite);
		Run(1);
	}
	
	// A key or pad button pressed for one frame
	public static void Key(string name)
	{
		Host.Key(name, true);
		Run(1);
		Host.Key(name, false);
		Run(1);
	}
	
	public static void Key(KeyCode key)
	{
		Host.Key(key, true);
		Run(1);
		Host.Key(key, false);
		Run(1);
	}
}
