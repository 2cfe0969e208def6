/*
 * Keeps a log and a name/value watch list in static fields and draws both through one hidden
 * DrakkarConsole component. Log appends a numbered rich-text line in alternating colours and trims
 * the text to its last nine lines after every eleventh entry. Expose adds or overwrites a watch
 * entry. Show and Expose build the hidden holder on demand, Hide destroys it, and OnGUI paints the
 * log at the bottom left and the watch list down the right half. Show, Hide, Clear and Expose do
 * nothing outside debug builds, though Log still appends text there.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrakkarConsole : MonoBehaviour
{
	#region Chiamate Statiche
	
	public static string console = string.Empty;
	public static int lineNumber = 0 ;
	/// <summary>
	/// Counts entries since the last trim, not the lines on screen.
	/// </summary>
	public static int visibleLine = 0;
	const int FONTSIZE = 12;
	
	const string odd = " - <color=#FFFFFFFF>";
	const string even = " - <color=#00AAAAFF>";
	
	private static bool alternate = true;
	private static GameObject go_console = null;
	
	
	public static void Log(string text)
	{	
		Show();
		
		// Example: with lineNumber 3 and alternate true, this appends a newline then "3 -
		// <color=#FFFFFFFF>text</color>".
		console += "\n"+lineNumber.ToString() + ((alternate)?odd:even) + text+"</color>";
		alternate = !alternate;
		++lineNumber;
		++visibleLine;
		
		if(visibleLine > 10)
		{
		console = ClampString(console);
		visibleLine = 0;	
		}
		
	}

public static void Clear()
{
	if(!Debug.isDebugBuild)
			return;

	console = string.Empty;
	lineNumber = 0 ;
	Hide();
}

public static void Show()
{
		if(!Debug.isDebugBuild)
		return;
		
		if(!instance)
		CreateInstance();
}

public static void Hide()
{
	if(!Debug.isDebugBuild)
			return;
	
	// Clearing instance and holder lets the next Show or Expose build a new console, even in this
	// frame.
	instance = null;
	GameObject.Destroy(go_console);
	go_console = null;
}

public static void Expose(string param, string val)
{
	if(!Debug.isDebugBuild)
			return;
	
	if(!instance)
		CreateInstance();
		
	if(exposed == null)
			exposed = new Dictionary<string, string>();
	
	if(exposed.ContainsKey(param))
	exposed[param] = val;
	else
	exposed.Add(param, val);
}


#endregion

#region Singleton Definition
private static DrakkarConsole instance;
#endregion

	void OnGUI()
	{
	if(!instance) return;
	
	// The style copies GUI.skin.box, which Unity only exposes inside OnGUI, so it is built on the
	// first draw.
	if(!guiSetup)
		SetupGUI();
		
		GUI.skin.label = style;
		GUI.color = Color.green;
		GUI.Label(new Rect(0, Screen.height - 120, Screen.width/2, 120),console);

		if(exposed != null && exposed.Count>0)
		{
		int line = 0;
		
		foreach( KeyValuePair<string, string> ppp in exposed)
		{
		GUI.Label(new Rect(Screen.width/2, line*25, Screen.width, 25), "<color=#00AAAAFF>"+ppp.Key+": </color>" + "<color=#FFFFFFFF>" +ppp.Value+ "</color>");
		
		line++;
		}
		
		}
		
	// Holding the Menu key destroys the console from inside its own draw.
	if(Input.GetKey(KeyCode.Menu))
	Hide();
	
	}
	
	#region GUI Setups
	private GUIStyle style;
	bool guiSetup;
	
	void SetupGUI()
	{
	style = new GUIStyle(GUI.skin.box);
	style.alignment = TextAnchor.LowerLeft;
	style.fontSize = FONTSIZE;
	style.fontStyle = FontStyle.Normal;
	style.richText = true;
	style.wordWrap = true;
	
	guiSetup = true;
	}
	#endregion

	
	#region Setups Static Semplice
	static string[] newstring;
	static int i = 0;
	
	static string[] sep = new string[] {"\n"};
	static string ClampString(string str)
	{

		string s = string.Empty;
		
		newstring = console.Split(sep,System.StringSplitOptions.RemoveEmptyEntries);
		

			for(i = Mathf.Max(0, newstring.Length-8-1);i<newstring.Length;++i)
		{
			s += newstring[i]+"\n";
		}
	
		return s;
	}

	static void CreateInstance()
	{
			if(go_console)
		return;
		
		go_console = new GameObject("Console");
		go_console.AddComponent<DrakkarConsole>();
		instance = go_console.GetComponent<DrakkarConsole>();
		go_console.hideFlags = HideFlags.HideInHierarchy;
		
		if(!instance)
		{
		Debug.LogError("Impossibile creare la console");
		}else
		Drakkar.DDebug.Log("Console creata");
	}
	#endregion
	#region Exposed Function
	public static Dictionary<string,string> exposed;
	#endregion
}
