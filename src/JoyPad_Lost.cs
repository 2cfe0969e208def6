/*
 * While enabled it pauses gameplay, and it hides Joy_NO_GUI once a joypad is present or Continue
 * or confirm is pressed; disabling it resumes gameplay.
 */
using UnityEngine;

using Drakkar;

public class JoyPad_Lost : MonoBehaviour
{
	private DrakkarGUI gui;

	// Use this for initialization
	private void OnEnable()
	{
		gui = GetComponent<DrakkarGUI>();
		Game_SC.GameplayOn = false;
	}
	
	private void OnDisable()
	{
		Game_SC.GameplayOn = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (DrakkarJoypad.JoyPad)
		{
			D_DrakkarGUI.Hide("Joy_NO_GUI");
		}
	
		if (DrakkarInput.Button(gui.SpriteTable["Continue"],1,0) || DrakkarJoypad.GetConfirm())
		{
			D_DrakkarGUI.Hide("Joy_NO_GUI");
		}
	}
}
