using UnityEngine;
using Drakkar;

/// <summary>
/// The weapon or trap drawer on the HUD.
/// </summary>
public class ItemDrawerControl : MonoBehaviour
{
	internal int Selected;
	internal bool HasBeenTouched;
	internal bool CanBeOpened;
	internal bool Open;
	internal Sprite s_Drawer;
	internal int ItemsNumber;
	internal bool[] ItemsPresent = new bool[3];
	
	public void SwitchTo(int item)
	{
		Selected = item;
	}
}
