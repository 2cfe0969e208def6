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
	
	public PuppetProperties Properties = new PuppetProperties();
	public CharlieWeapons Weapons = new CharlieWeapons();
	public CharlieSoundSet Sounds = new CharlieSoundSet();
	public GroundCollision GroundCollision = new GroundCollision();
	public ItemDrawerControl WeaponGUIControl;
	public ItemDrawerControl TrapGUIControl;
	
	public string[] AttacksWeapon = { "Attack1", "Attack2", "Attack3", "Attack4", "Attack5" };
	public float JumpMultiplier = 1;
	
	internal Sprite s_Hit;
	internal Sprite s_Jump;
	internal Sprite s_Cut;
	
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
	
	protected override void SC_Awake()
	{
		instance = this;
	}
	
	public void SetWeaponOn() {}
	public void SetWeaponOff() {}
	public void SetWeaponType(WeaponType type) {}
	public void SetGauntletOff() {}
	public void SetGunOff() {}
	public void RestoreWeapons() {}
	public void EndAttackState() {}
	public void OutOfAmmo() {}
	public void PerformGunAttack() {}
	public void PerformEnergyAttack() {}
	public void SlideOnEnemies() {}
	public void DieWithRagdoll() {}
	public void StoreCheckPoint(Transform t) {}
	public void StoreMasterCheckPoint(Transform t) {}
	public void LoadCheckPoint() {}
	
	public void GUI_Setup() {}
	public void ShowPad() {}
	public void HidePad() {}
	public bool ShowAttackPad() { return false; }
	public void ShowHideGUI() {}
	public void HandleTrapChange() {}
	
	public float GetMotionInput() { return 0; }
	public bool CTRL_Jump() { return false; }
	public void CTRL_Attack() {}
	public bool CTRL_Melee() { return false; }
}
