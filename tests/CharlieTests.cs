/*
 * Exercises Charlie_SC in Level1: movement, jumps, melee combos, the jump attack, shooting, traps,
 * the weapon drawer, damage, switches and pad input. Boot writes the weapon and trap slots into
 * the save before loading, so every test starts with exactly the equipment it names. Touch and Tap
 * press MainGUI buttons through the pointer, and Msg sends Charlie a state message with P1
 * cleared. Tests mostly assert the state machine's current state, the save data and transform
 * values after a set number of ticks.
 */
using UnityEngine;
using Drakkar;
using Xunit;
using S = Charlie_SM.STATES;

public class CharlieTests
{
	static Charlie_SC c;
	static SaveGameData save;
	
	// Level1 booted with the given weapon slots (melee, gun, energy) and trap slot 0
	static void Boot(int cut = -1, int gun = -1, int energy = -1, int trap = -1)
	{
		Fresh.World();
		save = Player.SaveGame;
		// A slot value of -1 means the weapon is absent, and WeaponsPresent is built to match.
		save.WeaponSlots = new int[] { cut, gun, energy };
		save.TrapSlots[0] = trap;
		save.WeaponsPresent = new bool[] { cut >= 0, gun >= 0, energy >= 0 };
		Host.Load("Level1");
		Host.Run(2);
		c = Charlie_SC.instance;
	}
	
	// The pointer at a point of MainGUI, in GUI units
	static void Touch(bool down, float x, float y)
	{
		// One GUI unit is 72 pixels, measured from (640, 360); for example (-3.5, -2.5) maps to
		// the pixel (388, 180).
		Host.Pointer(down, x * 72 + 640, y * 72 + 360);
	}
	
	/// <summary>
	/// A tap costs two ticks: one pressed and one released.
	/// </summary>
	static void Tap(float x, float y)
	{
		Touch(true, x, y);
		Host.Run(1);
		Touch(false, x, y);
		Host.Run(1);
	}
	
	static S State() { return (S)c.current_state; }
	
	static void Msg(string m)
	{
		// P1 is zeroed so that the message is not read with a value left over from an earlier one.
		c.Params.P1 = 0;
		c.Get_Msg(m, null);
	}
	
	/// <summary>
	/// A box of the given size on the given layer; the tests use layer 8 as walls and 11 as an
	/// enemy.
	/// </summary>
	static GameObject Thing(Vector3 at, Vector3 size, int layer)
	{
		GameObject go = Levels.Obj("Thing", at);
		Levels.Box(go, size, layer);
		return go;
	}
	
	[Fact]
	public void BootsRunsJumpsAndLands()
	{
		Boot();
		Assert.Equal(S.IDLE, State());
		// Holding the pointer on the stick area at (-3.5, -2.5) for 30 ticks must make Charlie run
		// past x = 2, and releasing it makes him idle again.
		Touch(true, -3.5f, -2.5f);
		Host.Run(30);
		Assert.Equal(S.RUN, State());
		Assert.True(c._transform.position.x > 2);
		Touch(false, -3.5f, -2.5f);
		Host.Run(1);
		Assert.Equal(S.IDLE, State());
		
		// (7.6, -3.8) is the jump button: the jump goes from JUMP_A to JUMP_B within 30 ticks and
		// lands within 30 more.
		Tap(7.6f, -3.8f);
		Assert.Equal(S.JUMP_A, State());
		Host.Run(30);
		Assert.Equal(S.JUMP_B, State());
		Host.Run(30);
		Assert.Equal(S.IDLE, State());
	}
	
	[Fact]
	public void MeleeComboRunsFiveBufferedSwingsThenResets()
	{
		Boot(0);
		Tap(5.6f, -3.8f);
		for(int i = 1; i <= 5; i++)
		{
			Assert.Equal(S.ATTACK_WEAPON, State());
			Assert.Equal("Attack" + i, c.lastAttackAnim);
			// Each tap during a swing buffers the next one, so five taps and 22 ticks per swing
			// play Attack1 through Attack5; afterwards Charlie is idle with the combo back at 0.
			Tap(5.6f, -3.8f);
			Host.Run(22);
		}
		Assert.Equal(S.IDLE, State());
		Assert.Equal(0, c.currentCombo);
		
		// Won and Woff show and hide the first child of the current melee weapon.
		Msg("Won");
		Transform blade = c.Weapons.currentCut.transform;
		Assert.True(blade.GetChild(0).gameObject.activeSelf);
		Msg("Woff");
		Assert.False(blade.GetChild(0).gameObject.activeSelf);
	}
	
	[Fact]
	public void JumpAttackDivesOnLayer21AndAFallReturnsToTheCheckpoint()
	{
		Boot(0);
		Tap(7.6f, -3.8f);
		// Raising Charlie 5 units gives the dive height. During JUMP_ATTACK_B he is on layer 21,
		// and on landing he returns to layer 9.
		c._transform.position = Vector3.up * 5;
		Tap(5.6f, -3.8f);
		Host.Run(45);
		Assert.Equal(S.JUMP_ATTACK_B, State());
		Assert.Equal(21, c._gameObject.layer);
		Host.Run(90);
		Assert.Equal(S.IDLE, State());
		Assert.Equal(9, c._gameObject.layer);
		
		Msg("checkP");
		Tap(7.6f, -3.8f);
		c._transform.position = new Vector3(3, 30, 0);
		Tap(5.6f, -3.8f);
		Host.Run(45);
		// After a fall death from 30 units up, 125 ticks are expected to respawn him idle at the
		// origin, with jumping working again.
		Msg("DieFall");
		Assert.Equal(S.DEAD_FALL, State());
		Host.Run(125);
		Assert.Equal(S.IDLE, State());
		Assert.True(c._transform.position.magnitude < 0.01f);
		Tap(7.6f, -3.8f);
		Assert.Equal(S.JUMP_A, State());
	}
	
	[Fact]
	public void ShotHitsEnemiesLeavesFacingDebrisAndSpendsRounds()
	{
		Boot(-1, 0);
		save.GunsInfo[0].Ammo = 2;
		// The enemy box at z = 5 is straight ahead; the layer-8 wall at x = 5 is only in the line
		// of fire once he is turned 90 degrees.
		State_Controller enemy = Thing(new Vector3(0, 1, 5), new Vector3(2, 2, 1), 11).AddComponent<State_Controller>();
		Thing(new Vector3(5, 1, 0), new Vector3(1, 2, 2), 8);
		Msg("fire1");
		// A single shot spends one of the two rounds, gives the enemy gun damage of 10 in P1 and
		// F1 and flashes Charlie white.
		Assert.Equal(1, save.GunsInfo[0].Ammo);
		Assert.Equal((int)DAMAGE_TYPE.GUN, enemy.Params.P1);
		Assert.Equal(10, enemy.Params.F1);
		Assert.Equal(Color.white, c.CharlieMaterial.GetColor("_Flash"));
		
		c._rootMove.SetOrientation(90);
		Msg("fire1");
		Transform debris = GameObject.Find("Debris(Clone)").transform;
		// The wall centred at x = 5 is 1 unit thick, so its near face, and the debris, is at x =
		// 4.5; the debris faces -x, back toward Charlie.
		Assert.Equal(4.5f, debris.position.x, 3);
		Assert.True(Vector3.Distance(Vector3.left, debris.forward) < 0.01f);
		
		Host.Run(5);
		c.isFiring = true;
		// The last round brings the ammo to 0, clears isFiring and turns the flash back to black.
		Msg("fire1");
		Assert.Equal(0, save.GunsInfo[0].Ammo);
		Assert.False(c.isFiring);
		Assert.Equal(Color.black, c.CharlieMaterial.GetColor("_Flash"));
	}
	
	[Fact]
	public void TrapsGoOnTheFloorAheadOrAreRefused()
	{
		Boot(-1, -1, -1, 0);
		save.TrapsInfo[0].Ammo = 2;
		Msg("SetTrap");
		Assert.Equal(1, save.TrapsInfo[0].Ammo);
		Assert.Equal(1, Player.CurrentTrapsNum);
		// The trap is expected on the floor half a unit ahead of Charlie, at (0, 0, 0.5).
		Assert.Equal(new Vector3(0, 0, 0.5f), D_MainSpawner.instance.tr.position);
		
		// Ten traps already placed, and then a wall one unit ahead, must each refuse a trap,
		// leaving the ammo at 1.
		Player.CurrentTrapsNum = 10;
		Msg("SetTrap");
		Player.CurrentTrapsNum = 1;
		GameObject wall = Thing(new Vector3(0, 0, 1), Vector3.one, 8);
		Msg("SetTrap");
		Assert.Equal(1, save.TrapsInfo[0].Ammo);
		
		save.TrapSlots[0] = 2;
		save.TrapsInfo[2].Ammo = 2;
		// In combat with one notification, the trap in slot 2 is still placed, taking its ammo
		// from 2 to 1; refill then brings it to 3.
		Player.InCombat = true;
		Player.CombatNotifications = 1;
		Msg("SetTrap");
		Assert.Equal(1, save.TrapsInfo[2].Ammo);
		
		Msg("refill");
		Assert.Equal(3, save.TrapsInfo[2].Ammo);
	}
	
	[Fact]
	public void TheDrawerPicksTheGunAndTheEnergyBeam()
	{
		Boot(0, 0, 0);
		// (6.8, 4.3) opens the drawer; (6.8, 1.9) picks the gun, which selects entry 1, puts it in
		// the right hand and closes the drawer.
		Tap(6.8f, 4.3f);
		Assert.True(c.WeaponGUIControl.Open);
		Tap(6.8f, 1.9f);
		Assert.Equal(WeaponType.GUN, c.Weapons.CurrentWeaponType);
		Assert.Equal(1, c.WeaponGUIControl.Selected);
		Assert.True(c.Weapons.Guns[0].rightHandSpawned.activeSelf);
		Assert.False(c.WeaponGUIControl.Open);
		
		save.EnergyInfo[0].Ammo = 2;
		Tap(6.8f, 4.3f);
		// (6.8, 0.8) picks the energy weapon. Holding the pointer at (0, 4.5) for two ticks fires
		// the beam at the wall, spending one charge and stretching the collider to a length of 4.
		Tap(6.8f, 0.8f);
		Assert.Equal(WeaponType.ENERGY, save.lastShootableType);
		Thing(new Vector3(0, 1, 4), Vector3.one, 8);
		Touch(true, 0, 4.5f);
		Host.Run(2);
		EnergyBeamHandler beam = c.Weapons.Energy[0].Beam;
		Assert.True(beam.gameObject.activeSelf);
		Assert.Equal(1, save.EnergyInfo[0].Ammo);
		Assert.Equal(4, beam.GetComponent<BoxCollider>().size.z, 2);
		Touch(false, 0, 4.5f);
		Host.Run(1);
		Assert.False(beam.gameObject.activeSelf);
	}
	
	[Fact]
	public void HitsHurtKnockBurnAndKill()
	{
		Boot();
		Damage d = new Damage();
		Transform from = Levels.Obj("Enemy", new Vector3(3, 0, 0)).transform;
		d.BaseDamage = 5;
		// A 5-point hit from an enemy at x = 3 turns Charlie toward it (lastMoveDir 90) without a
		// hit reaction, while 20 points put him in HIT.
		d.SendHit(c, null, from);
		Assert.Equal(S.IDLE, State());
		Assert.Equal(90, c.lastMoveDir, 2);
		d.BaseDamage = 20;
		d.SendHit(c, null, from);
		Assert.Equal(S.HIT, State());
		Host.Run(30);
		// Adding knock-back 3 knocks him down and leaves him with 55 energy; 60 ticks later he is
		// idle again.
		d.KnockBack = 3;
		d.SendHit(c, null, from);
		Assert.Equal(S.KNOCKED, State());
		Assert.Equal(55, c.Properties.CurrentEnergy);
		Host.Run(60);
		Assert.Equal(S.IDLE, State());
		
		d.KnockBack = 0;
		// A 60-point electrocution causes no reaction here and leaves 54 energy.
		d.Type = DAMAGE_TYPE.ELECTROCUTE;
		d.BaseDamage = 60;
		d.SendHit(c, null, from);
		Assert.Equal(S.IDLE, State());
		Assert.Equal(54, c.Properties.CurrentEnergy, 2);
		
		d.Type = DAMAGE_TYPE.BLUNT;
		// A 100-point blunt hit kills him: time slows to 0.4, the mesh is hidden and a ragdoll
		// spawns; 80 ticks later time is back to 1, and 340 more bring a new Charlie instance.
		d.BaseDamage = 100;
		d.SendHit(c, null, from);
		Assert.Equal(S.DEAD, State());
		Assert.Equal(0.4f, Time.timeScale);
		Assert.False(c.Meshes[0].enabled);
		Assert.True(GameObject.Find("Ragdoll(Clone)").activeSelf);
		Host.Run(80);
		Assert.Equal(1, Time.timeScale);
		Host.Run(340);
		Assert.NotSame(c, Charlie_SC.instance);
		
		Boot();
		Player.GameMode = ePlayerMode.SURVIVAL;
		// d is still the 100-point blunt hit, so in survival mode the death ends in SURVIVAL_END.
		d.SendHit(c, null, from);
		Host.Run(350);
		Assert.Equal((byte)GAMEPLAY_STATE.SURVIVAL_END, Game_SC.instance.current_state);
	}
	
	[Fact]
	public void ASwitchTakesTheKeyThenTheLeverTurnsItOn()
	{
		Boot();
		Activator_SC s = GameObject.Find("Switch").GetComponent<Activator_SC>();
		s.NeedsCharlieActivation = true;
		s.NeedsKey = "red";
		s.HasKey = false;
		s.KeyObject = Levels.Obj("Key", Vector3.zero);
		// Without the key, entering makes this switch Charlie's current activator and shows the
		// no-key prompt, and tapping (0, 1.6) does not turn it on.
		s.SendMessage("OnTriggerEnter", c.collider);
		Host.Run(1);
		Assert.Same(s, c.CurrentActivator);
		Assert.True(Game_SC.instance.s_NoKey.enable);
		Tap(0, 1.6f);
		Assert.False(s.Active);
		
		c.CurrentKey = "red";
		// Leaving and re-entering with the matching key hands the key over, swaps the prompt for
		// s_Fumetto, and lets the tap pull the lever for 30 ticks.
		s.SendMessage("OnTriggerExit", c.collider);
		s.SendMessage("OnTriggerEnter", c.collider);
		Assert.True(s.HasKey);
		Host.Run(1);
		Assert.True(Game_SC.instance.s_Fumetto.enable);
		Assert.False(Game_SC.instance.s_NoKey.enable);
		Tap(0, 1.6f);
		Assert.Equal(S.ACTIVATE_OBJECT, State());
		Assert.True(s.Active);
		Assert.True(c._animation.IsPlaying("Lever"));
		Host.Run(30);
		Assert.Equal(S.IDLE, State());
	}
	
	[Fact]
	public void APadReachesNoMoveWhilePaused()
	{
		Boot(0);
		DrakkarJoypad.JoyPad = true;
		DrakkarJoypad.CurrentController = DrakkarJoypad.CONTROLLERS.PS3;
		// By the PS3 table in the pad mapping test, button 3 pauses and 15 is melee, which must
		// not act while paused; 14 is confirm and jump, and after it the game is unpaused without
		// a jump having been counted.
		Program.Key("joystick button 3");
		Program.Key("joystick button 15");
		Assert.Equal(S.IDLE, State());
		Program.Key("joystick button 14");
		Assert.False(DrakkarTime.Pause);
		Assert.Equal(S.IDLE, State());
		Assert.Equal(0, save.Jumps);
	}
	
	[Fact]
	public void TappingTheDrawerFiresNothing()
	{
		Boot(-1, -1, 0);
		save.EnergyInfo[0].Ammo = 3;
		save.lastShootableType = WeaponType.ENERGY;
		// Only the drawer button is tapped, so the three energy charges must be left untouched.
		Tap(6.8f, 4.3f);
		Assert.Equal(3, save.EnergyInfo[0].Ammo);
	}
	
	[Fact]
	public void PadR1PicksTheNextWeapon()
	{
		Boot(0, 0);
		DrakkarJoypad.JoyPad = true;
		DrakkarJoypad.CurrentController = DrakkarJoypad.CONTROLLERS.PS3;
		// Button 11 is the PS3 next-weapon button: holding it for 3 ticks moves from the cut
		// weapon to the gun, and a second press cycles back to the cut weapon.
		Host.Key("joystick button 11", true);
		Host.Run(3);
		Assert.Equal(WeaponType.GUN, c.Weapons.CurrentWeaponType);
		Host.Key("joystick button 11", false);
		Host.Run(1);
		Program.Key("joystick button 11");
		Assert.Equal(WeaponType.CUT, c.Weapons.CurrentWeaponType);
	}
	
	[Fact]
	public void StatesThatReadNoInputGiveNoMotion()
	{
		Boot();
		Touch(true, -3.5f, -2.5f);
		Host.Run(20);
		Vector3 p = c._transform.position;
		// During the fall death Charlie's x must not change over 60 ticks, even with the pointer
		// released; 80 ticks later he is back at the origin.
		Msg("DieFall");
		Touch(false, 0, 0);
		Host.Run(60);
		Assert.Equal(p.x, c._transform.position.x, 3);
		Host.Run(80);
		Assert.Equal(Vector3.zero, c._transform.position);
		Touch(true, -3.5f, -2.5f);
		Host.Run(20);
		p = c._transform.position;
		// The hit comes from Charlie's own transform, and while it is being played out the
		// still-held stick must not move him.
		new Damage { BaseDamage = 20 }.SendHit(c, null, c._transform);
		Host.Run(10);
		Assert.Equal(S.HIT, State());
		Assert.Equal(p, c._transform.position);
	}
}
