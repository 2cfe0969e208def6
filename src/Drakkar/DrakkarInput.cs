/*
 * Answers GUI pointer and pad queries from Unity's Input each frame. A sprite is hit when the
 * mouse position, converted to GUI units, lies within half its size of its Driver's local
 * position. Press combines that hit test with the edges of mouse button 0 and, when a GUIDriver is
 * set and a pad is connected, with Confirm on the driver's current element. IsDragging and
 * Get_Up_Down call Poll to refresh drag before they read or overwrite it.
 */
using UnityEngine;

namespace Drakkar
{
	// Pointer (mouse button 0 or first touch) over GUI sprites; with a pad, the GUIDriver's current
	// element answers Confirm
	public static class DrakkarInput
	{
		public static Vector2 drag;
		
		static GUIDriver driver;
		
		// The first touch's move in pixels this frame
		static void Poll()
		{
			drag = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved ? Input.GetTouch(0).deltaPosition : Vector2.zero;
		}
		
		public static bool NeedsGUIDriver()
		{
			return DrakkarJoypad.JoyPad;
		}
		
		public static void SetGUIDriver(GUIDriver d)
		{
			driver = d;
		}
		
		public static void GUIDriver_Up_Down(GUIDriver d)
		{
			if(DrakkarJoypad.GetUp()) d.Go_Up();
			else if(DrakkarJoypad.GetDown()) d.Go_Down();
		}
		
		/// <summary>
		/// Left and right reuse the driver's up and down moves, so a horizontal menu steps through
		/// the same calls.
		/// </summary>
		public static void GUIDriver_Left_Right(GUIDriver d)
		{
			if(DrakkarJoypad.GetLeft()) d.Go_Up();
			else if(DrakkarJoypad.GetRight()) d.Go_Down();
		}
		
		public static bool IsInside(Sprite s)
		{
			if(!s.enable || !s.gui.gameObject.activeInHierarchy) return false;
			Vector3 p = D_DrakkarGUI.ToGUI(Input.mousePosition);
			Vector3 c = s.DrivenBy.Driver.localPosition;
			// Doubled distances are compared with the full size, so a sprite of size 2 by 1
			// centred at 0,0 accepts x within ±1 and y within ±0.5.
			return Mathf.Abs(p.x - c.x) * 2f <= s.size.x && Mathf.Abs(p.y - c.y) * 2f <= s.size.y;
		}
		
		public static bool Button(Sprite s)
		{
			return Press(s, 0, 0, false, false);
		}
		
		public static bool Button(Sprite s, int pressedState, int releasedState)
		{
			return Press(s, pressedState, releasedState, true, false);
		}
		
		public static bool ButtonDown(Sprite s, int pressedState, int releasedState)
		{
			return Press(s, pressedState, releasedState, true, true);
		}
		
		// Button: true on release over it; ButtonDown: on press
		static bool Press(Sprite s, int pressed, int released, bool states, bool down)
		{
			bool inside = s.IsButton && IsInside(s);
			if(states)
			{
				// With states on, holding the button inside shows the pressed state, and leaving
				// or letting go puts a pressed sprite back to the released one.
				if(inside && Input.GetMouseButton(0)) s.SetState(pressed);
				else if(s.state == pressed) s.SetState(released);
			}
			if(inside && (down ? Input.GetMouseButtonDown(0) : Input.GetMouseButtonUp(0))) return true;
			
			// The pad path fires only for release-style calls, and only for the element the active
			// driver currently selects.
			return !down && driver != null && DrakkarJoypad.JoyPad && s.IsButton && s.enable
				&& s.gui.gameObject.activeInHierarchy && driver.elements[driver.CurrentElement] == s
				&& DrakkarJoypad.GetConfirm();
		}
		
		public static bool IsDragging(int touch)
		{
			Poll();
			return Input.GetMouseButton(0) && (drag.x != 0f || drag.y != 0f);
		}
		
		// Stick held down scrolls by +v, up by -v
		public static bool Get_Up_Down(float v)
		{
			Poll();
			if(DrakkarJoypad.GetStickDown()) drag.y = v;
			else if(DrakkarJoypad.GetStickUp()) drag.y = -v;
			else return false;
			return true;
		}
		
		public static bool GetBack()
		{
			return Input.GetKeyDown(KeyCode.Escape);
		}
	}
}
