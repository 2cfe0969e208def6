using UnityEngine;

namespace Drakkar
{
	// Shown = its object active and camera on; fades move alpha on GUI time
	public class DrakkarGUI : D_DrakkarGUI
	{
		internal float alpha = 1f;
		
		// A GUI whose camera is off in the scene starts hidden
		void Start()
		{
			if(!cam.enabled) Hide();
		}
		
		public void Show()
		{
			Load();
			gameObject.SetActive(true);
			cam.enabled = true;
			alpha = 1f;
		}
		
		public void Hide()
		{
			Load();
			cam.enabled = false;
			gameObject.SetActive(false);
		}
		
		public void HideWithAnim()
		{
			FadeOut(0.25f, true);
		}
		
		public void FadeIn(float t)
		{
			Show();
			Tweener.LerpCallGUI(this, (a) => alpha = a, null, t, null);
		}
		
		public void FadeOut(float t, bool disable)
		{
			Tweener.LerpCallGUI(this, (a) => alpha = 1f - a, (a) =>
			{
				if(disable) Hide();
			}, t, null);
		}
	}
}
