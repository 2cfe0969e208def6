/*
 * Pause and resume screen controller: each enable re-registers the static instance, fetches its
 * sprites and resets state; Show records the calling controller, shows the GUI and switches to
 * Visible.
 */
using UnityEngine;

using Drakkar;

public class Resume_SC : State_Controller
{
	public static bool visible;
	public static Resume_SC instance = null;
	
	internal DrakkarGUI gui;
	
	internal Drakkar.Sprite s_Continue;
	internal Drakkar.Sprite s_Restart;
	internal Drakkar.Sprite s_Monete;
	internal Drakkar.Sprite s_Medaglia;
	
	internal State_Controller parent;
	
	internal bool saved;
	internal bool showed;
	
	internal GUIDriver Resume = new GUIDriver();
	
	void OnEnable()
	{
		instance = this;
		gui = GetComponent<DrakkarGUI>();
		s_Continue = gui.GetSprite("Continue");
		s_Restart = gui.GetSprite("Restart");
		s_Medaglia = gui.GetSprite("Medaglia");
		s_Monete = gui.GetSprite("Monete");
		
		base.Reset();
		saved=false;
	}
	
	public static void Show(State_Controller owner)
	{
		// Show needs the object to have been enabled once, since instance and gui are set in
		// OnEnable.
		instance.parent = owner;
		instance.gui.Show();
		visible = true;
		instance.State_Machine.Change_State(StateID.Visible);
	}
}
