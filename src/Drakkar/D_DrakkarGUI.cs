using System;
using System.Collections.Generic;
using UnityEngine;

namespace Drakkar
{
	// A GUI camera object with the sprites of Resources/GUI/<name>: `name x y width height [button]`
	// in GUI units (half height 5, x over +-5 x aspect, centred on the camera)
	public class D_DrakkarGUI : MonoBehaviour
	{
		public static Dictionary<string, D_DrakkarGUI> Table = new Dictionary<string, D_DrakkarGUI>();
		public static D_DrakkarGUI MainGUI;
		
		internal Camera cam;
		internal Dictionary<string, Sprite> SpriteTable;
		internal List<Sprite> sprites;
		
		void Awake()
		{
			Load();
			Table[name] = this;
			if(name == "MainGUI") MainGUI = this;
		}
		
		// Also on first use: a neighbour may ask for sprites before this Awake
		internal void Load()
		{
			if(sprites != null) return;
			cam = camera;
			sprites = new List<Sprite>();
			SpriteTable = new Dictionary<string, Sprite>();
			TextAsset a = Resources.Load<TextAsset>("GUI/" + name);
			if(!a) return;
			foreach(string line in a.text.Split('\n'))
			{
				string[] w = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
				if(w.Length < 5) continue;
				Sprite s = new Sprite(this, w);
				sprites.Add(s);
				SpriteTable[w[0]] = s;
			}
		}
		
		public static void Hide(string name)
		{
			(Table[name] as DrakkarGUI).Hide();
		}
		
		public Sprite GetSprite(string name)
		{
			Load();
			Sprite s;
			SpriteTable.TryGetValue(name, out s);
			return s;
		}
		
		public Sprite[] GetSpriteArray(string first, int n)
		{
			Load();
			return sprites.GetRange(sprites.IndexOf(SpriteTable[first]), n).ToArray();
		}
		
		public Vector3 ConvertToGUIPosition(Transform t, Camera c)
		{
			return ToGUI(c.WorldToScreenPoint(t.position));
		}
		
		// Screen pixels to GUI units
		internal static Vector3 ToGUI(Vector3 px)
		{
			float k = 10f / Screen.height;
			return new Vector3((px.x - Screen.width * 0.5f) * k, (px.y - Screen.height * 0.5f) * k, 0f);
		}
	}
}
