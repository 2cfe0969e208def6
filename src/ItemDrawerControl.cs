using UnityEngine;
using Drakkar;

// The weapon or trap drawer on the HUD, its three items after s_Drawer in the layout. A tap
// opens it (more than one item) or picks the shown item; a pick sends Message to Charlie with
// P1 = the item's place (for weapons, the WeaponType).
public class ItemDrawerControl : MonoBehaviour
{
	public string Message = "SetWeapon";
	
	internal int Selected;
	internal bool CanBeOpened;
	internal bool Open;
	internal Sprite s_Drawer;
	internal int ItemsNumber;
	internal bool[] ItemsPresent = new bool[3];
	
	Sprite[] items;
	
	// A finger on the drawer or its items, worked out when read: Charlie reads it before this Update
	internal bool HasBeenTouched
	{
		get
		{
			if(items == null || !Input.GetMouseButton(0)) return false;
			foreach(Sprite s in items) if(DrakkarInput.IsInside(s)) return true;
			return false;
		}
	}
	
	void Update()
	{
		if(s_Drawer == null) return;
		if(items == null) items = s_Drawer.gui.GetSpriteArray(s_Drawer.name, 4);
		bool on = s_Drawer.DrivenBy.Tracker.Enable;
		s_Drawer.SetEnableButton(on);
		Open &= on && CanBeOpened;
		for(int i = 0; i < 4; i++)
		{
			Sprite s = items[i];
			if(i > 0) s.SetEnableButton(Open && ItemsPresent[i - 1]);
			if(!DrakkarInput.Button(s)) continue;
			if(i == 0 && CanBeOpened) Open = !Open;
			else Pick(i == 0 ? Selected : i - 1);
		}
	}
	
	void Pick(int item)
	{
		Open = false;
		SwitchTo(item);
		Charlie_SC.instance.Params.P1 = item;
		Charlie_SC.instance.Get_Msg(Message, null);
	}
	
	public void SwitchTo(int item)
	{
		Selected = item;
		if(s_Drawer != null) s_Drawer.SetState(item);
	}
}
