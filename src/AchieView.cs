/*
 * Builds and runs a scrollable achievement list. Awake caches the GUI sprites and scroll
 * transforms, then calls Create, which makes one item per text-table row, links each row to its
 * bit in the achievement bit array and stacks the items under the scroller. Show must come after
 * Create: it refreshes each item's unlocked state and the unlocked count. Update scrolls the list
 * within clamped bounds and handles the exit and leaderboard buttons. State lives in statics that
 * go through the single instance.
 */
using UnityEngine;
using System.Collections;
using Drakkar;
using System.Collections.Generic;

public class AchieView : MonoBehaviour 
{
	
	public static AchieView instance;
	public GameObject Item;
	public static AchiItem[] items;
	public static int[] AchiLookup;
	
	public static Dictionary<string,int> Name_Index = new Dictionary<string, int>();
	public static bool Online = false;
	public static bool Open = false;
	
	public SoundFX BackSound;
	
	private GUIDriver menuDrv = new GUIDriver();
	
	internal AudioManager Audio;
	internal DrakkarGUI gui;
	internal Sprite viewport;
	internal Sprite back;
	internal Sprite count;
	internal Sprite Leaderboard;
	internal Transform scroller;
	internal Transform top;
	internal Transform bottom;
	internal Camera scrollcam;
	internal float initialY;
	internal float Ysize;
    internal Drakkar.BitArray Achi_bits;
	private static int i;
	private Vector2 v2;
	private State_Controller state_c;
	
	void Awake() {
		instance = this;
		Audio = new AudioManager(gameObject,1);
		gui = GetComponent<DrakkarGUI>();
		viewport = gui.GetSprite("viewport");
		back = gui.GetSprite("Exit");
		count = gui.GetSprite("Count");
		Leaderboard = gui.GetSprite("Leaderboard");
		scrollcam = transform.Find("scroll_camera").camera;
		scroller = transform.Find("scroll_camera/scroller");
		top = transform.Find("scroll_camera/top");
		bottom = transform.Find("scroll_camera/bottom");
		initialY = scroller.localPosition.y;
		Create(Achievements.achievements, "Achievements");
	}
	
	public static void Create(Drakkar.BitArray bits,string table){
        instance.Achi_bits = bits;
		Dictionary<string,string>[] table_a = DrakkarText.Tables[table];
		Dictionary<string,int> temp = new Dictionary<string, int>();
		int L = table_a.Length;
		items = new AchiItem[L];
		instance.Ysize = 0;
		instance.camera.depth = 80.0f;
		instance.scrollcam.depth = 81.0f;
		
		AchiLookup = new int[L];
		
		i = 0;
		// Maps each ACHIEVEMENTS enum name to its numeric value for 0 to L-1. Add throws if two
		// trimmed names are equal.
		while(i<L){	temp.Add(((ACHIEVEMENTS)i).ToString().Trim(),i++);}

		Name_Index.Clear();
		i = 0;
		while(i<L)
		{
			// AchiLookup turns a table row into a bit index, so the table's order may differ from
			// the enum's order. A row id that is not an enum name throws KeyNotFoundException.
			AchiLookup[i] = temp[table_a[i]["<id>"].ToString().Trim()]; 
			Name_Index.Add(table_a[i]["<id>"].ToString().Trim(),i);
			i++;
		}
		
		i = 0;
		while(i<L)	
		{
			items[i] = (Instantiate(instance.Item) as GameObject).GetComponent<AchiItem>();
            items[i].Setup(bits[AchiLookup[i]], table_a[i]["<title>"], table_a[i]["<desc>"]);
            
			items[i]._transform.parent = instance.scroller;
			// Each item sits one item-height below the one before it; with height 0.5, item i=2 is
			// at y=-1.0. Ysize adds up the heights.
			items[i]._transform.localPosition = Vector3.down*(i*items[i].renderer.bounds.size.y);
            instance.Ysize += items[i].renderer.bounds.size.y;
			i++;
		}
		
		
		instance.menuDrv.AssumeSprites(instance.gui.GetSpriteArray("Exit",2));
		instance.menuDrv.SetSound(instance.Audio,instance.BackSound);
		
		System.GC.Collect();
		Online = true;
		Open = false;
	}
	
	public static void Show(State_Controller sc){
		
		instance.state_c = sc;
		
		instance.Leaderboard.SetEnableButton(PlayGameServices.isSignedIn());
		instance.gui.Show();
		int c = 0; 
		i = 0;
		// Reads the first 60 rows only, so Create must have built at least 60 items.
		while(i<60){ 
		if(instance.Achi_bits[AchiLookup[i]])
		c++;
		items[i].update(instance.Achi_bits[AchiLookup[i]]);
		i++;
		}
		
		instance.count.SetText(c.ToString().Trim()+"/"+60.ToString().Trim());
		Open = true;
	}

    void OnDisable() { Open = false; }
	
	public static void Destroy(){
		// Online becomes true only when Create finishes, so before that this returns without doing
		// anything.
		if(!Online) return;
		if(items != null){
			i = 0;
			while(i<items.Length){ Destroy(items[i].gameObject); i++;}
			items = null;
		}
	}
	
	
	void Update () {
		if(DrakkarInput.NeedsGUIDriver())
		{
			DrakkarInput.SetGUIDriver(menuDrv);
			DrakkarInput.GUIDriver_Left_Right(menuDrv);
		}
		else DrakkarInput.SetGUIDriver(null);
		
		v2 = Vector2.zero;
		
		if(DrakkarInput.IsInside(viewport) || DrakkarInput.Get_Up_Down(1.0f))
		{
			if(DrakkarInput.IsDragging(0) || DrakkarInput.Get_Up_Down(400f*DrakkarTime.GUIdeltaTime)){
				v2 = DrakkarInput.drag;
				// Divides the drag by the scroll camera's pixel height, then scales it by 7/aspect
				// into local units.
				v2.y /= Screen.height*scrollcam.rect.height;
				v2.y *= 7.0f/gui.cam.aspect;
				// Keeps y between initialY and initialY plus the list height minus the visible
				// window (top minus bottom). For example, initialY 0, Ysize 10 and a window of 4
				// give a range of 0 to 6.
				scroller.localPosition = new Vector3(0, Mathf.Clamp(scroller.localPosition.y + v2.y, initialY,initialY + Ysize - (top.localPosition.y - bottom.localPosition.y)),0.1f);
			}
		}
		
		if(DrakkarInput.Button(back,1,0) || DrakkarInput.GetBack() || DrakkarJoypad.GetBack()){
			// Notifies the controller passed to Show, if any, before the hide animation starts.
			if(state_c) state_c.Get_Msg("CloseAchievements",state_c);
			gui.HideWithAnim();
		}
		
		if(DrakkarInput.Button(Leaderboard,1,0)){
			Audio.PlaySound(BackSound);
			Player.ShowLeaderboard();
		}
	}
}
