/*
 * Records each child renderer's shared material at Start so that Reset can put it back. SetSkin
 * puts the first skin with a matching name on every renderer and does nothing for unknown names.
 */
using UnityEngine;

namespace Drakkar
{
	// Swaps the renderers' material for the skin of that name
	public class SkinSwitcher : MonoBehaviour
	{
		public Material[] Skins = new Material[0];
		
		Renderer[] renderers;
		Material[] originals;
		
		void Start()
		{
			renderers = GetComponentsInChildren<Renderer>();
			originals = new Material[renderers.Length];
			for(int i = 0; i < renderers.Length; i++) originals[i] = renderers[i].sharedMaterial;
		}
		
		public void SetSkin(string name)
		{
			foreach(Material m in Skins)
			{
				if(m.name != name) continue;
				foreach(Renderer r in renderers) r.sharedMaterial = m;
				return;
			}
		}
		
		public void Reset()
		{
			for(int i = 0; i < renderers.Length; i++) renderers[i].sharedMaterial = originals[i];
		}
	}
}
