using Drakkar;

/// <summary>
/// Pop-up controller; all dialog state is static, so only one dialog is on screen at a time and a
/// second Show overwrites the first caller.
/// </summary>
public class Confirm_SC : State_Controller
{
	public SoundFX Button;
	public SoundFX Back;
	
	internal static Sprite s_Text, 
												 s_Yes,
												 s_No;
	internal static DrakkarGUI confirmGUI;
	internal static State_Controller parent;
	internal static string Yes_MSG;
	/// <summary>
	/// 0 means two buttons (yes/no); any value above 0 makes the back input count as yes.
	/// </summary>
	internal static int alert = 0;  //1 Splash, 2 Alert
	internal static bool visible = false;
	// The frame of the last answer: the press that answered reaches no owner
	internal static int answered = -1;
	
	// Open, or answered this frame: the owner reads no input
	internal static bool Busy
	{
		get { return visible || answered == UnityEngine.Time.frameCount; }
	}
	
	internal AudioManager Audio;
	internal GUIDriver Confirm = new GUIDriver();
	
	internal static Confirm_SC instance = null;
	
	protected override void SC_Awake ()
	{
		instance = this;
	}

	/// <summary>
	/// Requires instance and confirmGUI to be set already, or this throws.
	/// </summary>
	public static void Show(string text, State_Controller owner, string YesMSG)
	{
		Yes_MSG = YesMSG;
		parent = owner;
		alert = 0;
		visible = true;
		confirmGUI.Show();
		s_Text.SetText(text);
		// Focus goes to element 1 of the two-button driver instead of 0.
		instance.Confirm.CurrentElement = 1;  //Si confirmación tiene 2 botones, no le paso el 0, se queda como estaba
	}

	

	public static void ShowAlert(string text, State_Controller owner, string YesMSG)
	{
		Yes_MSG = YesMSG;
		parent = owner;
		alert = 2;
		visible = true;
		confirmGUI.Show();
		s_Text.SetText(text);
		instance.Confirm.CurrentElement = 0;
	}
	
	
	protected void OnEnable()
	{
		confirmGUI = GetComponent<DrakkarGUI>();
		s_Text = confirmGUI.GetSprite("Title");
		s_Yes = confirmGUI.GetSprite("Yes");
		s_No = confirmGUI.GetSprite("No");

		// The driver takes two sprites starting at "Yes", so yes and no are navigated as one list.
		Confirm.AssumeSprites(confirmGUI.GetSpriteArray("Yes", 2));
		Confirm.SetSound(Audio, Button);

		Reset();
	}
}
