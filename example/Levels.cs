/*
 * Registers each scene's builder with the host and holds the helpers the builders share: named
 * objects, sounds, curves, colliders and GUIs. Scene 0 is the intro and 1 the menu, while 2 to 4
 * share Level(), which tells them apart only by the loaded scene name when it picks the exit's
 * destination.
 */
using UnityEngine;
using Drakkar;

// The host's part: what the editor places in each scene. The game's behaviour stays in src/.
public static partial class Levels
{
	public static void Register()
	{
		Host.Register(0, "Intro", Intro);
		Host.Register(1, "Main Menu", Menu);
		Host.Register(2, "Level1", Level);
		Host.Register(3, "Level2", Level);
		Host.Register(4, "Survival", Level);
	}
	
	public static void Intro()
	{
		new GameObject("Intro").AddComponent<LevelSkip>();
	}
	
	/// <summary>
	/// at is a world position: it is applied after parenting, so a child lands there whatever the
	/// parent's pose.
	/// </summary>
	public static GameObject Obj(string name, Vector3 at, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = at;
		return go;
	}
	
	public static SoundFX Sound(string name, float length = 1f)
	{
		SoundFX s = new SoundFX();
		s.name = name;
		s.Clip = AudioClip.Create(name, length);
		return s;
	}
	
	public static AnimationCurve Linear()
	{
		// A straight ramp from (0,0) to (1,1), so an eased value equals its input; for example
		// 0.25 gives 0.25.
		return AnimationCurve.Linear(0, 0, 1, 1);
	}
	
	// A box collider on a layer: floors, walls, triggers
	public static BoxCollider Box(GameObject go, Vector3 size, int layer, bool trigger = false)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = size;
		b.isTrigger = trigger;
		go.layer = layer;
		return b;
	}
	
	// A GUI camera loading Resources/GUI/<name>, with the GUI's own components; its camera is off
	// when it starts hidden
	public static DrakkarGUI Gui(string name, bool shown, System.Action<GameObject> add = null)
	{
		GameObject go = new GameObject(name);
		// Inactive while the callback adds its components, so DrakkarGUI and the extras all wake
		// together once it is switched on.
		go.SetActive(false);
		UnityEngine.Camera c = go.AddComponent<UnityEngine.Camera>();
		c.orthographic = true;
		// Size 5 makes the view 10 units tall, the scale Program.Touch assumes with Screen.height
		// / 10 pixels per unit.
		c.orthographicSize = 5;
		c.enabled = shown;
		DrakkarGUI gui = go.AddComponent<DrakkarGUI>();
		if(add != null) add(go);
		go.SetActive(true);
		return gui;
	}
	
	public static DrakkarGUI ConfirmGui()
	{
		return Gui("Confirm_GUI", false, (go) =>
		{
			Confirm_SC c = go.AddComponent<Confirm_SC>();
			c.Button = Sound("Click");
			c.Back = Sound("Back");
			go.AddComponent<Confirm_SM>();
		});
	}
	
	public static DrakkarGUI AchievementsGui()
	{
		return Gui("Achievements_GUI", false, (go) =>
		{
			// The row template for AchieView.Item sits at the scene root at y -100, at half
			// height.
			GameObject row = Obj("AchiRow", new Vector3(0, -100, 0));
			row.AddComponent<MeshRenderer>();
			row.AddComponent<AchiItem>();
			row.transform.localScale = new Vector3(1, 0.5f, 1);
			// A scroll camera under the GUI, with markers 3 units above and below its centre.
			Transform scroll = Obj("scroll_camera", Vector3.zero, go.transform).transform;
			scroll.gameObject.AddComponent<Camera>();
			Obj("scroller", Vector3.zero, scroll);
			Obj("top", new Vector3(0, 3, 0), scroll);
			Obj("bottom", new Vector3(0, -3, 0), scroll);
			AchieView v = go.AddComponent<AchieView>();
			v.Item = row;
			v.BackSound = Sound("Back");
		});
	}
	
	public static void Menu()
	{
		Gui("GUI_Menu", true);
		Gui("GUI_Play", false);
		Gui("GUI_Levels", false);
		Gui("GUI_Survival", false);
		ConfirmGui();
		AchievementsGui();
		GameObject menu = Obj("Menu", Vector3.zero);
		menu.AddComponent<AudioSource>();
		MainMenu_SC m = menu.AddComponent<MainMenu_SC>();
		m.ButtonClick = Sound("Click");
		m.ButtonBack = Sound("Back");
		menu.AddComponent<MainMenu_SM>();
	}
	
	// A story or survival level: the game, its GUIs, music, pools, camera, Charlie, a floor, a
	// switch that drives a flying platform, and the exit
	public static void Level()
	{
		Spawner();
		Music();
		Game();
		Camera(new Vector3(0, 2, -8));
		Charlie(new Vector3(0, 0, 0));
		
		GameObject floor = Obj("Floor", new Vector3(0, -0.5f, 0));
		// The floor is 100 by 1 by 10 and centred 0.5 down, so its top is at y = 0 from x -50 to
		// 50.
		Box(floor, new Vector3(100, 1, 10), 10);
		
		// The switch at x = 4 sits between Charlie's start and the platform at x = 10, whose end
		// point is 5 units higher.
		FlyingPlatform_SC p = Platform(new Vector3(10, 0, 0), new Vector3(10, 5, 0));
		Activator_SC s = Switch(new Vector3(4, 0.5f, 0), p);
		
		GameObject exit = Obj("Exit", new Vector3(30, 1, 0));
		Box(exit, new Vector3(1, 2, 2), 0, true);
		// Level1 leads to Level2; Level2 and Survival lead back to the menu.
		exit.AddComponent<NewLevel>().LevelToLoad = Application.loadedLevelName == "Level1" ? "Level2" : "Main Menu";
	}
	
	public static FlyingPlatform_SC Platform(Vector3 from, Vector3 to)
	{
		GameObject go = Obj("Platform", from);
		Box(go, new Vector3(3, 0.5f, 3), 8);
		go.AddComponent<AudioSource>();
		Rigidbody r = go.AddComponent<Rigidbody>();
		// Kinematic and without gravity, so physics never moves it on its own.
		r.isKinematic = true;
		r.useGravity = false;
		go.AddComponent<PlatformDriver>();
		FlyingPlatform_SC p = go.AddComponent<FlyingPlatform_SC>();
		p.Start = Obj("PlatformStart", from).transform;
		p.End = Obj("PlatformEnd", to).transform;
		p.Speed = 2;
		p.Ease = Linear();
		p.StartStill = true;
		go.AddComponent<FlyingPlatform_SM>();
		return p;
	}
	
	public static Activator_SC Switch(Vector3 at, params State_Controller[] targets)
	{
		GameObject go = Obj("Switch", at);
		Box(go, new Vector3(1, 1, 1), 0, true);
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		Activator_SC a = go.AddComponent<Activator_SC>();
		a.Targets = targets;
		// An empty array rather than null for the targets to switch off.
		a.TargetsDeact = new State_Controller[0];
		a.ActivationSound = Sound("SwitchOn");
		go.AddComponent<Activator_SM>();
		return a;
	}
}
