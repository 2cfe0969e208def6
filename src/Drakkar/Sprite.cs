/*
 * Builds a GUI element from one whitespace-split line of its GUI's layout file: a name, x, y,
 * width, height and an optional button word. It creates a Transform named after the sprite,
 * parented to the GUI object, to serve as its Driver. The setters only store values on the
 * instance, except the position setters, which move the Driver.
 */
using System.Globalization;
using UnityEngine;

namespace Drakkar
{
	// One GUI element: the stand-in keeps what its setters change; its place is the Driver's
	// local position under the GUI object
	public class Sprite
	{
		public D_DrakkarGUI gui;
		public SpriteDriver DrivenBy = new SpriteDriver();
		public SpriteState InitialState = new SpriteState();
		public bool enable = true;
		public bool IsButton;
		public bool touchedOn;
		public int touchID = -1;
		
		internal string name, text;
		internal Vector2 size, scale = Vector2.one;
		internal float alpha = 1f, roll;
		internal Color color = Color.white;
		internal int state;
		
		internal Sprite(D_DrakkarGUI g, string[] w)
		{
			gui = g;
			name = w[0];
			InitialState.Position = new Vector3(F(w[1]), F(w[2]), 0f);
			size = new Vector2(F(w[3]), F(w[4]));
			// Only an exact sixth word "button" makes the sprite clickable, because DrakkarInput
			// ignores non-buttons.
			IsButton = w.Length > 5 && w[5] == "button";
			DrivenBy.Driver = new GameObject(name).transform;
			DrivenBy.Driver.parent = g.transform;
			DrivenBy.Driver.localPosition = InitialState.Position;
		}
		
		static float F(string s)
		{
			// The invariant culture keeps a decimal point such as 1.5 readable under any system
			// locale; a malformed number throws.
			return float.Parse(s, CultureInfo.InvariantCulture);
		}
		
		public void SetEnable(bool b)
		{
			enable = b;
		}
		
		// Shown and answering as a button, or neither
		public void SetEnableButton(bool b)
		{
			enable = IsButton = b;
		}
		
		public void SetText(string t)
		{
			text = t;
		}
		
		public void SetScale(float x, float y)
		{
			scale = new Vector2(x, y);
		}
		
		public void SetAlpha(float a)
		{
			alpha = a;
		}
		
		public void SetPosition(float x, float y)
		{
			// Keeps the Driver's z, so only the on-screen placement changes.
			DrivenBy.Driver.localPosition = new Vector3(x, y, DrivenBy.Driver.localPosition.z);
		}
		
		public void SetPositionY(float y)
		{
			Vector3 p = DrivenBy.Driver.localPosition;
			p.y = y;
			DrivenBy.Driver.localPosition = p;
		}
		
		public void SetRoll(float r)
		{
			roll = r;
		}
		
		public void SetColor(Color c)
		{
			color = c;
		}
		
		public void SetState(int s)
		{
			state = s;
		}
	}
}
