/*
 * Charlie's controller: it holds his scene references and configs and carries his actions and
 * input reads. Input comes from the pad when DrakkarJoypad.JoyPad is set and from the MainGUI
 * sprites otherwise, so GUI_Setup must run before any HUD or input method. Weapon and trap choices
 * live in Player.SaveGame slot arrays, and the cycling methods skip negative slots.
 */
using UnityEngine;
using Drakkar;

public class Charlie_SC : State_Controller
{
	public static Charlie_SC instance;
	
	public Transform Head;
	public Transform MeshRoot;
	public Transform ImpactWavePoint;
	public Material CharlieMaterial;
	public Renderer[] Meshes;
	[Spawnable]
	public GameObject Ragdoll;
	
	public PuppetProperties Properties = new PuppetProperties();
	public CharlieWeapons Weapons = new CharlieWeapons();
	public CharlieSoundSet Sounds = new CharlieSoundSet();
	public GroundCollision GroundCollision = new GroundCollision();
	public ItemDrawerControl WeaponGUIControl;
	public ItemDrawerControl TrapGUIControl;
	
	public string[] AttacksWeapon = { "Attack1", "Attack2", "Attack3", "Attack4", "Attack5" };
	public float JumpMultiplier = 1;
	public float RunSpeed = 6;
	
	internal Sprite s_Hit;
	internal Sprite s_Jump;
	internal Sprite s_Cut;
	Sprite s_Pad;
	
	internal Transform Pushable;
	internal Transform gameCameraTransform;
	internal LidsDriver lidsDriver;
	internal Activator_SC CurrentActivator;
	internal string CurrentKey = string.Empty;
	internal bool OnStairs;
	internal bool InputActive;
	internal bool CanControlGUI;
	internal bool canShoot;
	internal bool shouldAttackJump;
	internal bool shouldDoubleJump;
	internal bool isFiring;
	internal bool Attacking;
	internal bool isInCombo;
	internal int currentCombo;
	internal float attackTime;
	internal string lastAttackAnim;
	internal AnimationState currentAttack;
	internal Puppet_SC lastPuppetHit;
	internal Vector3 Hitdirection;
	internal float lastMoveDir;
	internal float MoveDir;
	internal float MoveScale;
	internal float postHitInvulnerability;
	internal float hitFX;
	internal int EnergyLayers;
	
	Vector3 checkPoint;
	float checkYaw, beamTime;
	bool jumpHeld, altHeld;
	
	protected override void SC_Awake()
	{
		// A static handle read by Camera_SM and other code; the last Charlie to wake replaces it.
		instance = this;
	}
	
	#region Weapons
	public void SetWeaponOn()
	{
		Weapons.currentCut.TurnOnOff(true);
	}
	
	public void SetWeaponOff()
	{
		Weapons.currentCut.TurnOnOff(false);
	}
	
	// The hands show the chosen type; the drawer follows
	public void SetWeaponType(WeaponType type)
	{
		Weapons.CurrentWeaponType = type;
		Weapons.CurrentWeapon = Player.SaveGame.WeaponSlots[(int)type];
		// Every gun and beam goes off first, so only the chosen gun shows, and only when the type
		// is GUN.
		SetGunOff();
		SetGauntletOff();
		if(type == WeaponType.GUN) Weapons.Guns[Weapons.CurrentWeapon].rightHandSpawned.SetActive(true);
		WeaponGUIControl.SwitchTo((int)type);
	}
	
	// The energy gauntlet is its beam
	public void SetGauntletOff()
	{
		foreach(EnergyConfig e in Weapons.Energy) e.Beam.ShutDown();
	}
	
	public void SetGunOff()
	{
		foreach(GunConfig g in Weapons.Guns) g.rightHandSpawned.SetActive(false);
	}
	
	// The drawers as the last level left them (NewLevel.ClearThings)
	public void RestoreWeapons()
	{
		SaveGameData s = Player.SaveGame;
		WeaponGUIControl.ItemsNumber = s.WeaponNumber;
		TrapGUIControl.ItemsNumber = s.TrapNumber;
		for(int i = 0; i < 3; i++)
		{
			WeaponGUIControl.ItemsPresent[i] = s.WeaponsPresent[i];
			TrapGUIControl.ItemsPresent[i] = s.TrapsPresent[i];
		}
		// When the first slot is empty and the last shootable type still has a weapon, the hands
		// start on that type.
		if(s.WeaponSlots[0] < 0 && s.WeaponSlots[(int)s.lastShootableType] >= 0) Weapons.CurrentWeaponType = s.lastShootableType;
	}
	
	public void EndAttackState()
	{
		isFiring = false;
		SetGauntletOff();
	}
	
	public void OutOfAmmo()
	{
		_audioM.AddSound(Game_SC.instance.Sounds.GUIBack);
	}
	
	// The shot itself comes with the clip's "fire1"
	public void PerformGunAttack()
	{
		GunConfig g = Weapons.Guns[Player.SaveGame.WeaponSlots[1]];
		isFiring = true;
		g.rightHandSpawned.SetActive(true);
		// The check keeps a held trigger from restarting the clip every frame.
		if(!_animation.IsPlaying(g.FireAnimation)) _animation.Play(g.FireAnimation);
	}
	
	// The beam runs to the first obstacle; each second of it spends a charge
	public void PerformEnergyAttack()
	{
		EnergyConfig e = Weapons.Energy[Player.SaveGame.WeaponSlots[2]];
		WeaponInfo info = Player.SaveGame.EnergyInfo[Player.SaveGame.WeaponSlots[2]];
		// A fresh press zeroes the timer, so the first frame plays the clip and spends a charge at
		// once; while firing is held, the next charge goes after another second.
		if(!isFiring) beamTime = 0;
		isFiring = true;
		e.Beam.gameObject.SetActive(true);
		e.Beam.damage = e.damage;
		RaycastHit h;
		// Example: Length 10 with a wall at 4 gives a 4-unit beam; with no hit the beam is 10.
		e.Beam.SetLength(Physics.Raycast(e.Beam._transform.position, e.Beam._transform.forward, out h, e.Length, EnergyLayers) ? h.distance : e.Length);
		if((beamTime -= DrakkarTime.DeltaTime()) > 0) return;
		beamTime = 1;
		_animation.Play(e.FireAnimation);
		// With 3 charges the beam spends them at 0, 1 and 2 seconds and stops on the third.
		if(--info.Ammo <= 0) EndAttackState();
	}
	#endregion
	
	// Off an enemy's back
	public void SlideOnEnemies()
	{
		RaycastHit h;
		// The ray starts 0.5 up and reaches 1 down, so only something on layer 11 within 0.5 below
		// the feet counts.
		if(!Physics.Raycast(_transform.position + Vector3.up * 0.5f, Vector3.down, out h, 1, 1 << 11)) return;
		Vector3 d = _transform.position - h.collider.transform.position;
		d.y = 0;
		// Charlie is pushed flat away from that collider's centre at 3 units a second; straight
		// above the centre the direction is zero and he does not move.
		_rigidbody.MovePosition(_transform.position + d.normalized * 3 * Time.deltaTime);
	}
	
	public void DieWithRagdoll()
	{
		foreach(Renderer r in Meshes) r.enabled = false;
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.useGravity = false;
		_rootMove.enabled = false;
		GameObject rag = D_MainSpawner.spawn(Ragdoll, _transform);
		// Example: a hit direction of (1,0,0) throws the ragdoll with an impulse of (-5,3,0); if
		// no ragdoll is spawned, there is no push.
		if(rag) rag.GetComponent<RagdollHelper>().impact.AddForce(-Hitdirection.normalized * 5 + Vector3.up * 3, ForceMode.Impulse);
	}
	
	#region Checkpoints
	public void StoreCheckPoint(Transform t)
	{
		checkPoint = t.position;
		// Only position and yaw are kept, and the master checkpoint stores the same pair.
		checkYaw = t.eulerAngles.y;
	}
	
	public void StoreMasterCheckPoint(Transform t)
	{
		StoreCheckPoint(t);
	}
	
	public void LoadCheckPoint()
	{
		_transform.position = checkPoint;
		_rigidbody.velocity = Vector3.zero;
		MoveDir = lastMoveDir = checkYaw;
		_rootMove.SetOrientation(checkYaw);
		// The camera leaves any temporary mode for its saved one.
		Camera_SC.instance.Get_Msg("LastMode", this);
	}
	#endregion
	
	#region HUD
	public void GUI_Setup()
	{
		D_DrakkarGUI g = D_DrakkarGUI.MainGUI;
		s_Hit = g.GetSprite("Hit");
		s_Jump = g.GetSprite("Jump");
		s_Cut = g.GetSprite("Cut");
		s_Pad = g.GetSprite("Pad");
		WeaponGUIControl.s_Drawer = g.GetSprite("WeaponDrawer");
		TrapGUIControl.s_Drawer = g.GetSprite("TrapDrawer");
	}
	
	public void ShowPad()
	{
		s_Pad.SetEnable(Game_SC.GameplayOn && !DrakkarJoypad.JoyPad);
	}
	
	public void HidePad()
	{
		s_Pad.SetEnable(false);
		s_Jump.SetEnableButton(false);
		s_Cut.SetEnableButton(false);
	}
	
	// A touch away from the pad, the buttons and the drawers aims the ranged attack
	public bool ShowAttackPad()
	{
		if(!Input.GetMouseButton(0) || DrakkarInput.IsInside(s_Pad) || DrakkarInput.IsInside(s_Cut) || TrapGUIControl.HasBeenTouched) return false;
		// The screen-space offset from Charlie to the touch sets his facing; z is dropped when the
		// offset becomes a Vector2 for Yaw.
		Vector3 d = Input.mousePosition - gameCameraTransform.camera.WorldToScreenPoint(_transform.position);
		_rootMove.SetOrientation(Yaw(d));
		return true;
	}
	
	public void ShowHideGUI()
	{
		// The pad stays up only during gameplay without a joypad.
		if(Game_SC.GameplayOn && !DrakkarJoypad.JoyPad) return;
		HidePad();
	}
	
	// Pad: L1 picks the next trap, Y drops it
	public void HandleTrapChange()
	{
		if(!DrakkarJoypad.JoyPad || !Player.HasTraps()) return;
		if(DrakkarJoypad.ChangeTrap())
		{
			int i = TrapGUIControl.Selected;
			// Steps to the next filled slot, wrapping at 3: starting from 2 with slots {-1, 4,
			// -1}, it tries 0 and then stops at 1; with a single filled slot it comes back to that
			// slot.
			do i = (i + 1) % 3; while(Player.SaveGame.TrapSlots[i] < 0);
			TrapGUIControl.SwitchTo(i);
		}
		if(DrakkarJoypad.GetTrapDrop()) Get_Msg("SetTrap", this);
	}
	
	// Pad: a press of R1 picks the next filled weapon slot
	public void HandleWeaponChange()
	{
		// down is true only on the frame R1 goes from released to pressed.
		bool alt = DrakkarJoypad.JoyPad && DrakkarJoypad.AltWeapon(), down = alt && !altHeld;
		altHeld = alt;
		if(!down || !Player.HasWeapons()) return;
		int i = (int)Weapons.CurrentWeaponType;
		do i = (i + 1) % 3; while(Player.SaveGame.WeaponSlots[i] < 0);
		// The new type reaches the SetWeapon handler through Params.P1.
		Params.P1 = i;
		Get_Msg("SetWeapon", this);
	}
	#endregion
	
	#region Input
	// Stick or touch pad, turned by the camera: faces and runs that way
	public float GetMotionInput()
	{
		Vector2 m = Vector2.zero;
		if(DrakkarJoypad.JoyPad) DrakkarJoypad.GetMotion(ref m);
		else if(Input.GetMouseButton(0) && DrakkarInput.IsInside(s_Pad))
			m = (D_DrakkarGUI.ToGUI(Input.mousePosition) - s_Pad.DrivenBy.Driver.localPosition) / (s_Pad.size.y * 0.5f);
		MoveScale = Mathf.Clamp01(m.magnitude);
		if(MoveScale > 0)
		{
			// With no input the last facing stays and only the motion drops to zero.
			lastMoveDir = MoveDir = Yaw(m);
			_rootMove.SetOrientation(MoveDir);
		}
		_rootMove.Motion = Vector3.forward * MoveScale * RunSpeed;
		return MoveScale;
	}
	
	float Yaw(Vector2 v)
	{
		// 0 degrees is screen up, turning clockwise, plus the camera's yaw: v = (1, 0) with the
		// camera at 30 gives 120.
		return Mathf.Atan2(v.x, v.y) * Mathf.Rad2Deg + gameCameraTransform.eulerAngles.y;
	}
	
	// None of these read input while the game is paused; the pad's jump then counts as held, so
	// the press that resumes is no jump
	public bool CTRL_Jump()
	{
		jumpHeld |= DrakkarTime.Pause;
		if(DrakkarTime.Pause) return false;
		if(!DrakkarJoypad.JoyPad) return DrakkarInput.ButtonDown(s_Jump, 1, 0);
		// Only the frame the button goes down counts as a jump.
		bool j = DrakkarJoypad.GetJump(), down = j && !jumpHeld;
		jumpHeld = j;
		return down;
	}
	
	// Pad: the right stick aims and fires; touch: ShowAttackPad set it
	public void CTRL_Attack()
	{
		if(!DrakkarJoypad.JoyPad || DrakkarTime.Pause) return;
		Vector2 a = Vector2.zero;
		DrakkarJoypad.GetAttack(ref a);
		// Attacking stays true while the right stick is off centre.
		Attacking = a != Vector2.zero;
		if(Attacking) _rootMove.SetOrientation(Yaw(a));
	}
	
	public bool CTRL_Melee()
	{
		return !DrakkarTime.Pause && DrakkarJoypad.Melee();
	}
	#endregion
}
