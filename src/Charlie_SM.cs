/*
 * Runs the player character as a state machine whose handlers share one controller instance, sc,
 * for input, physics, animation, weapons and GUI. Awake sizes the machine from the STATES enum;
 * Setup_States then binds enter, update, timer and exit handlers to each state and registers named
 * messages, some for every state and some for one state only. Idle and Run update read input and
 * move to run, jump, fall or attack states, and timers set on entering jump, attack and reaction
 * states move through the later animation phases. The "hit" message turns damage into HIT, KNOCKED
 * or DEAD, and ExternalUpdate runs beside the current state for GUI buttons, the hit overlay,
 * activators and weapon or trap switching. Ammo and equipped slots live in Player.SaveGame; a
 * negative slot value is checked for and skipped as no item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Drakkar;

/// <summary>
/// Generic over Charlie_SC, so every handler below reaches the character through the base field sc.
/// </summary>
public class Charlie_SM : StateMachine<Charlie_SC>
{
    /// <summary>
    /// Each value is cast to byte and used as a state index, so NUM_STATES must stay last because
    /// its value is the state count.
    /// </summary>
    public enum STATES
    {
        INIT = 0,

        IDLE,
        RUN,
        JUMP_A,
        JUMP_B,
        FALL,
        JUMP_D,

        ATTACK_WEAPON,
        ATTACK_GUN,

        JUMP_ATTACK_A,
        JUMP_ATTACK_B,
        JUMP_ATTACK_C,

        HIT,
        KNOCKED,

        DEAD,
        DEAD_FALL,

        ACTIVATE_OBJECT,

        NUM_STATES
    }

    /// <summary>
    /// Read once in Awake as the starting state.
    /// </summary>
    public STATES InitialState;

    /// <summary>
    /// Reused by both hitscan branches of MSG_Fire1.
    /// </summary>
    RaycastHit hit;

    /// <summary>
    /// Holds the run clip name chosen in Run_StateEnter, because Run_StateUpdate sets that same
    /// clip's speed each update.
    /// </summary>
    string runanim = "Run";

    /// <summary>
    /// Last rigidbody velocity seen in the air states; JumpB and Fall put it back when the body's
    /// velocity reads exactly zero.
    /// </summary>
    Vector3 oldVelocity;

    void Awake()
    {
        // The count and initial state are passed as bytes, which limits the machine to 256 states.
        Init_StateMachine((byte)STATES.NUM_STATES,(byte)InitialState);
    }

    /// <summary>
    /// Set_Event and Register_Msg apply machine-wide, while Set_State_Event and Register_State_Msg
    /// attach to whichever state the last Edit_State selected, so each block must follow its
    /// Edit_State call. "hit" is registered only for IDLE, RUN, JUMP_A, JUMP_B, FALL, JUMP_D,
    /// ATTACK_WEAPON, JUMP_ATTACK_A and HIT.
    /// </summary>
    protected override void Setup_States()
    {
        //Watch Dog States.....................................
        Set_Event(SM_MACHINE_EVENT.INITIALIZE,FirstBoot);
        // Bound to the machine rather than to a state, so ExternalUpdate's GUI, overlay and
        // activator logic runs whatever state is current.
        Set_Event(SM_MACHINE_EVENT.UPDATE_EXTERNAL,ExternalUpdate);

        //Watch Dog Messages.....................................
        //MSG_ACTIVATE_WEAPON
        Register_Msg("Won",
                     ()=>{sc.SetWeaponOn();});
        //MSG_DEACTIVATE_WEAPON                
        Register_Msg("Woff",
                     ()=>{sc.SetWeaponOff();});
        //MSG_WINDUP        
        Register_Msg("WindUp", MSG_WindUp);
        //MSG_CAMERA_VERTICAL_LAYOUT
        Register_Msg("CamV",
                     ()=>{Camera_SC.instance.Get_Msg("Vertical",sc);});
        //MSG_CAMERA_CUSTOM_LAYOUT
        Register_Msg("CamC",
                     ()=>{Camera_SC.instance.Params.O1=sc.Params.O1; Camera_SC.instance.Get_Msg("Custom",sc);});
        //MSG_CAMERA_PIVOT_LAYOUT
        Register_Msg("CamP",
                     ()=>{Camera_SC.instance.SaveMode(); Camera_SC.instance.Params.O1=sc.Params.O1; Camera_SC.instance.Get_Msg("Pivot",sc);});
        //MSG_CAMERA_FRONT_LAYOUT
        Register_Msg("CamB",
                     ()=>{Camera_SC.instance.Get_Msg("Backward",sc);});
        //MSG_CAMERA_DEFAULT_LAYOUT                     
        Register_Msg("CamN",
                     ()=>{Camera_SC.instance.Get_Msg("Normal",sc);});
        //MSG_DISABLE_COLLISIONS                     
        Register_Msg("collOFF",
                     ()=>{sc._gameObject.layer=24;});
        //MSG_ENABLE_COLLISIONS
        Register_Msg("collON",
                     ()=>{sc._gameObject.layer=9;});
        //MSG_FALL
        Register_Msg("DieFall",
                     MSG_DieFall);
        //MSG_STORE_CHECKPOINT
        Register_Msg("checkP",
                     ()=>{sc.StoreCheckPoint(sc._transform);});
        //MSG_CAMERA_STOP
        Register_Msg("stopCam",
                     ()=>{Camera_SC.instance.Get_Msg("Stop",sc);});
        //MSG_SHOOT
        Register_Msg("fire1",
                     MSG_Fire1);
        //MSG_FLASH        
        Register_Msg("flash",
                     MSG_Flash);
        //MSG_STOP_FIRE        
        Register_Msg("stop_fire",
                     MSG_StopFire);
        //MSG_SET_WEAPON        
        Register_Msg("SetWeapon",
                     MSG_SetWeapon);
                     
        // Places or triggers the trap in the selected trap slot.
        Register_Msg("SetTrap",
                     MSG_SetTrap);
                     
        // Restores energy and the ammo of every equipped item.
        Register_Msg("refill",
                     MSG_Refill);

        // INIT
        Edit_State((byte)STATES.INIT);
        // INIT only has an enter handler, which hands straight over to IDLE.
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,Init_StateEnter);

        // IDLE
        Edit_State((byte)STATES.IDLE);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,Idle_StateEnter);
        Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Idle_StateUpdate);
        // The exit handler is needed because Idle_StateEnter may freeze all axes when on stairs.
        Set_State_Event(SM_STATE_EVENT.ON_EXIT,Idle_StateExit); 
       
        Register_State_Msg("hit",MSG_Hit);
        
        // RUN
        Edit_State((byte)STATES.RUN);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,Run_StateEnter);
        Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Run_StateUpdate);
        Register_State_Msg("hit",MSG_Hit);
        // Footstep sounds come only from RUN's "step" message; jumps and landings call MSG_Step
        // directly.
        Register_State_Msg("step",MSG_Step);
        
        // JUMP A
        Edit_State((byte)STATES.JUMP_A);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,JumpA_StateEnter);
        Set_State_Event(SM_STATE_EVENT.ON_UPDATE,JumpA_StateUpdate);
        Register_State_Msg("hit",MSG_Hit);

        // JUMP B
        Edit_State((byte)STATES.JUMP_B);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,JumpB_StateEnter);
        Set_State_Event(SM_STATE_EVENT.ON_UPDATE,JumpB_StateUpdate);
        Register_State_Msg("hit",MSG_Hit);

        // FALL
        Edit_State((byte)STATES.FALL);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,Fall_StateEnter);
        Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Fall_StateUpdate);
        // Fall's exit gives GUI control back to the player.
        Set_State_Event(SM_STATE_EVENT.ON_EXIT,Fall_StateExit);
        Register_State_Msg("hit",MSG_Hit);        
        
        // JUMP D
        Edit_State((byte)STATES.JUMP_D);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,JumpD_StateEnter);
        Set_State_Event(SM_STATE_EVENT.ON_UPDATE,JumpD_StateUpdate);
        Register_State_Msg("hit",MSG_Hit);       

        // ATTACK WEAPON
        Edit_State((byte)STATES.ATTACK_WEAPON);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,AttackW_StateEnter);
        Set_State_Event(SM_STATE_EVENT.ON_UPDATE,AttackW_StateUpdate);
        // The timer fires when the swing's clip ends and decides whether the combo continues.
        Set_State_Event(SM_STATE_EVENT.ON_TIMER,AttackW_StateTimer);
        Set_State_Event(SM_STATE_EVENT.ON_EXIT,AttackW_StateExit);
        Register_State_Msg("hit",MSG_Hit);
        Register_State_Msg("impact",MSG_Impact);        

        // JUMP + ATTACK A
        Edit_State((byte)STATES.JUMP_ATTACK_A);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,JAttack_A_StateEnter);
        Register_State_Msg("hit",MSG_Hit);

        // JUMP + ATTACK B
        Edit_State((byte)STATES.JUMP_ATTACK_B);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,JAttack_B_StateEnter);
        Set_State_Event(SM_STATE_EVENT.ON_UPDATE,JAttack_B_StateUpdate);
        Set_State_Event(SM_STATE_EVENT.ON_EXIT,()=>{sc._gameObject.layer=9;});

        // JUMP + ATTACK C
        Edit_State((byte)STATES.JUMP_ATTACK_C);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,JAttack_C_StateEnter);
        // JUMP_ATTACK_C takes "impact" so the landing of the dive can spawn the weapon's impact
        // effect.
        Register_State_Msg("impact",MSG_Impact);


        // HIT
        Edit_State((byte)STATES.HIT);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,Hit_StateEnter);
        Register_State_Msg("hit",MSG_Hit);

        // KNOCKED
        Edit_State((byte)STATES.KNOCKED);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,Knocked_StateEnter);
        Set_State_Event(SM_STATE_EVENT.ON_UPDATE,Knocked_StateUpdate);
        Set_State_Event(SM_STATE_EVENT.ON_EXIT,Knocked_StateExit);

        // DEAD        
        Edit_State((byte)STATES.DEAD);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,Dead_StateEnter);
        Set_State_Event(SM_STATE_EVENT.ON_TIMER,Dead_StateTimer);
        Set_State_Event(SM_STATE_EVENT.ON_EXIT,Dead_StateExit);

        // DEAD FALL
        Edit_State((byte)STATES.DEAD_FALL);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,DeadFall_StateEnter);
        Set_State_Event(SM_STATE_EVENT.ON_TIMER,DeadFall_StateTimer);
        Set_State_Event(SM_STATE_EVENT.ON_EXIT,DeadFall_StateExit);

        // ACTIVATE OBJECT
        Edit_State((byte)STATES.ACTIVATE_OBJECT);
        Set_State_Event(SM_STATE_EVENT.ON_ENTER,ActivateObject_StateEnter);
    }


    #region State Machine Events.....................................................
    /// <summary>
    /// Plays one random footstep from the step list.
    /// </summary>
    void MSG_Step()
    {
        sc._audioM.PlayRandomSound(sc.Sounds.Steps,1);
    }

    void MSG_WindUp()
    {
        // Ignored while the game is paused, so no upward push builds up during a pause.
        if(DrakkarTime.Pause) return;

        // ForceMode.Acceleration ignores mass, so the upward push is the same for any rigidbody
        // mass; the attack state is ended after it.
        sc._rigidbody.AddForce(Vector3.up*45, ForceMode.Acceleration);
        sc.EndAttackState();
    }

    void MSG_Refill()
    {
        // Refills slot 1 (gun) and slot 2 (energy) and each of the three trap slots to their
        // configured DefaultAmmo, skipping any slot whose value is negative.
        sc.Properties.ResetEnergy();

        if(Player.SaveGame.WeaponSlots[1] >= 0) Player.SaveGame.GunsInfo[Player.SaveGame.WeaponSlots[1]].Ammo = sc.Weapons.Guns[Player.SaveGame.WeaponSlots[1]].DefaultAmmo;
        if(Player.SaveGame.WeaponSlots[2] >= 0) Player.SaveGame.EnergyInfo[Player.SaveGame.WeaponSlots[2]].Ammo = sc.Weapons.Energy[Player.SaveGame.WeaponSlots[2]].DefaultAmmo;
        for(var i=0; i<3; i++)
            if(Player.SaveGame.TrapSlots[i] >= 0) Player.SaveGame.TrapsInfo[Player.SaveGame.TrapSlots[i]].Ammo = sc.Weapons.Traps[Player.SaveGame.TrapSlots[i]].DefaultAmmo;
    }

    /// <summary>
    /// The weapon type comes from P1 of the sender's parameters; only non-CUT types are stored in
    /// lastShootableType, which Idle and Run read when the touch attack pad is used.
    /// </summary>
    void MSG_SetWeapon()
    {
        if(!Game_SC.GameplayOn) return;

        sc.EndAttackState();

        sc.SetWeaponType((WeaponType)sc.Params.P1);

        if(sc.Weapons.CurrentWeaponType != WeaponType.CUT)
            Player.SaveGame.lastShootableType = sc.Weapons.CurrentWeaponType;
    }

    void MSG_SetTrap()
    {
        if(!Game_SC.GameplayOn) return;

        // Keeps the placed-trap counter from going negative before it is compared with the cap
        // below.
        if(Player.CurrentTrapsNum < 0) Player.CurrentTrapsNum = 0;

        if(!Game_SC.GameplayOn) return;
        // TrapGUIControl.Selected indexes TrapSlots, and that slot's value indexes TrapsInfo and
        // Weapons.Traps.
        if(Player.SaveGame.TrapsInfo[Player.SaveGame.TrapSlots[sc.TrapGUIControl.Selected]].Ammo <= 0) { sc.OutOfAmmo(); return;}
        // At most 10 traps can be counted as placed; the eleventh attempt reports out of ammo.
        if(Player.CurrentTrapsNum >= 10) {sc.OutOfAmmo(); return;}

        // Non-instant traps are put on the floor in front of the character; instant traps take the
        // branches below.
        if(!sc.Weapons.Traps[Player.SaveGame.TrapSlots[sc.TrapGUIControl.Selected]].Instant)
        {
            RaycastHit Hitie;
            // Both rays must pass: nothing on the floor, dynamics or destroyable layers within 1
            // unit ahead, and floor within 0.5 units below a point 0.5 units ahead. A wall 0.8
            // units ahead fails the first test, and then nothing is spawned, no ammo is used and
            // OutOfAmmo is not called.
            if( !Physics.Raycast(sc._transform.position, sc.MeshRoot.forward, 1.0f, Weapon.floorLayer | Weapon.dynamicsLayer | Weapon.destroyableLayer)
            &&  Physics.Raycast(sc._transform.position + sc.MeshRoot.forward*0.5f, Vector3.down, out Hitie, 0.5f, Weapon.floorLayer))
            {
                // D_MainSpawner.instance.tr refers to the object just spawned, so it is positioned
                // right after each spawn call and before the next.
                if(D_MainSpawner.spawn(sc.Weapons.TrapSpawnFX))
                    D_MainSpawner.instance.tr.position = Hitie.point;

                if(D_MainSpawner.spawn(sc.Weapons.Traps[Player.SaveGame.TrapSlots[sc.TrapGUIControl.Selected]].Prefab))
                {
                    D_MainSpawner.instance.tr.position = Hitie.point;
                    // The integer overload of Random.Range excludes its maximum, so the yaw is a
                    // whole number from 0 to 359 degrees.
                    D_MainSpawner.instance.tr.rotation = Quaternion.Euler(0, Random.Range(0,360), 0);
                }

                // Ammo and the placed count change whenever the floor test passed, whatever the
                // spawn calls returned.
                Player.SaveGame.TrapsInfo[Player.SaveGame.TrapSlots[sc.TrapGUIControl.Selected]].Ammo -= 1;
                Player.CurrentTrapsNum += 1;
            }
        }
        else if(Player.InCombat && Player.CombatNotifications > 0 && !Player.ActiveInstant)
        {
            // An instant trap is only used in combat with pending combat notifications and no
            // instant already active; it is not positioned here and does not raise
            // CurrentTrapsNum.
            D_MainSpawner.spawn(sc.Weapons.Traps[Player.SaveGame.TrapSlots[sc.TrapGUIControl.Selected]].Prefab);
            Player.SaveGame.TrapsInfo[Player.SaveGame.TrapSlots[sc.TrapGUIControl.Selected]].Ammo -= 1;
        }
        else
        {
              // Any other case for an instant trap is reported as out of ammo.
              sc.OutOfAmmo();
        }
    }

    /// <summary>
    /// Reads the sender's parameters: P1 is the damage type, F1 the damage, F2 the knockback
    /// strength and O1 the source Transform.
    /// </summary>
    void MSG_Hit()
    {
        // Stays true unless ApplyDamage returns false or the damage type is electrocute or above;
        // it only gates the HIT and KNOCKED changes, not DEAD.
        bool prop_hurt = true;

        // Hits are dropped while the current activator is in a cinematic.
        if(sc.CurrentActivator != null && sc.CurrentActivator.InCinematic) return;

        if(sc.current_state == (int)STATES.DEAD) return;

        // Reset first so a hit with no source or of electrocute type leaves a zero vector, which
        // Normalize keeps at zero and so gives no sideways push.
        sc.Hitdirection = Vector3.zero;
        // F2 is the knockback strength from the sender, scaled by ten here. For example, F2 = 3
        // becomes 30; the knockback below turns Hitdirection into a 30-unit vector, and
        // ApplyImpulse then pushes with 30 × 0.06 = 1.8 horizontally plus 150 upward.
        sc.Params.F2 *= 10;

        if(sc.Params.P1 != (int)DAMAGE_TYPE.ELECTROCUTE && sc.Params.O1 != null)
        {
            // The y part is cleared so the character only turns around the vertical axis.
            sc.Hitdirection = ((Transform)sc.Params.O1).position-sc._transform.position;
            sc.Hitdirection.y = 0;

            // Atan2(x, z) gives a yaw in degrees with 0 along +z; a source at (1, 0, 1) relative
            // to the character gives 45, so the character turns to face it.
            sc.lastMoveDir = Mathf.Atan2(sc.Hitdirection.x, sc.Hitdirection.z) * Mathf.Rad2Deg;
            sc.MoveDir = sc.lastMoveDir;
            sc._rootMove.SetOrientation(sc.lastMoveDir);
        }

        // Damage types at or above ELECTROCUTE are treated as continuous: damage is scaled by the
        // frame time, so F1 = 20 at 0.02 s deals 0.4 per message, and the overlay gains a small
        // amount plus a ±0.1 flicker from the cosine term.
        if(sc.Params.P1 >= (int)DAMAGE_TYPE.ELECTROCUTE)
        {
            if(sc.postHitInvulnerability <= 0)
                sc.Properties.ApplyDamage(sc.Params.F1*Time.deltaTime);

            sc.hitFX += (sc.Params.F1 * Time.deltaTime * 0.15f) + (0.1f*Mathf.Cos(Time.time*30));

            prop_hurt = false;
        }
        else
        {
            // During post-hit invulnerability no damage is dealt but prop_hurt stays true, so the
            // hit reaction below still happens.
            if(sc.postHitInvulnerability <= 0)
                prop_hurt = sc.Properties.ApplyDamage(sc.Params.F1);

            // The overlay strength is F1/10 clamped to 0..1, so F1 = 4 adds 0.4 and any F1 of 10
            // or more adds 1.
            sc.hitFX += Mathf.Clamp01(sc.Params.F1/10.0f);
        }

        sc.Properties.HitVFX((DAMAGE_TYPE)sc.Params.P1);

        // Knockback sets 0.25 s of invulnerability, which ExternalUpdate counts down.
        if(sc.Params.F2 > 0)
        {
            sc.postHitInvulnerability = 0.25f;

            sc.Hitdirection.Normalize();
            // Hitdirection ends up with length F2 pointing at the source; ApplyImpulse negates it
            // to push away.
            sc.Hitdirection *= sc.Params.F2;

            // Death is checked after damage, so a lethal knockback hit goes to DEAD instead of
            // KNOCKED.
            if(sc.Properties.IsDead())
                Force_Change_State((byte)Charlie_SM.STATES.DEAD);
            else if(prop_hurt)
                Change_State((byte)Charlie_SM.STATES.KNOCKED);
        }
        else
        {
            // HIT itself registers "hit", so a new hit while in HIT comes back here and forces HIT
            // again.
            if(sc.Properties.IsDead())
                Force_Change_State((byte)Charlie_SM.STATES.DEAD);
            else if(prop_hurt)
                Force_Change_State((byte)Charlie_SM.STATES.HIT);
        }
    }

    void MSG_StopFire()
    {
        sc.Properties.StopFire();
    }

    /// <summary>
    /// The current melee weapon's impact effect is parented to ImpactWavePoint at zero local
    /// offset, so it follows that point.
    /// </summary>
    void MSG_Impact()
    {
        D_MainSpawner.spawn(sc.Weapons.currentCut.Impact);
        D_MainSpawner.instance.tr.parent = sc.ImpactWavePoint;
        D_MainSpawner.instance.tr.localPosition = Vector3.zero;
     }

    /// <summary>
    /// Tints the character with the flash colour of the energy weapon in slot 2, then sets it back
    /// to black after 0.06 s.
    /// </summary>
    void MSG_Flash()
    {
        sc.CharlieMaterial.SetColor("_Flash",sc.Weapons.Energy[Player.SaveGame.WeaponSlots[2]].FlashColor);
        Tweener.DelayCall(sc,
                          (t)=>{sc.CharlieMaterial.SetColor("_Flash", Color.black);},
                          0.06f);
    }

    /// <summary>
    /// P3 is set to 1 before the forced change to DEAD_FALL.
    /// </summary>
    void MSG_DieFall()
    {
        sc.Params.P3 = 1;
        Force_Change_State((byte)Charlie_SM.STATES.DEAD_FALL);
    }

    /// <summary>
    /// Fires only from IDLE or RUN; P1 selects the muzzle (0 right, any other value left) and F1 is
    /// the sweep radius for hitscan guns.
    /// </summary>
    void MSG_Fire1()
    {
        if(sc.current_state != (int)STATES.IDLE && sc.current_state != (int)STATES.RUN) return;

        GameObject DaProtoPuppet;
        LineRenderer Trail;

        GunConfig gun = sc.Weapons.Guns[Player.SaveGame.WeaponSlots[1]];
        WeaponInfo info = Player.SaveGame.GunsInfo[Player.SaveGame.WeaponSlots[1]];

        float distance = gun.MaxDistance;
        sc.MeshRoot.localPosition = Vector3.zero;

        // Ammo is spent before the check, so the last round still fires: 1 becomes 0 and shoots,
        // while 0 becomes -1, is set back to 0 and ends the attack without a shot.
        info.Ammo -= 1;

        if(info.Ammo < 0)
        {
              info.Ammo = 0;
              sc.OutOfAmmo();
              sc.EndAttackState();
              return;
        }

        sc._audioM.AddRandomSound(gun.ShotSound, 0);

        Vector3 firePoint = sc.Params.P1 == 0 ? gun.RightFire.position : gun.LeftFire.position;

        // A gun with no bullet prefab is hitscan: it tests along MeshRoot.forward up to
        // MaxDistance and damages or leaves debris at the first collider.
        if(gun.SpawnableBullet == null)
        {
            if(sc.Params.F1 == 0)
            {
                // The ray starts one unit behind the muzzle so that targets pressed against the
                // muzzle are still hit. An F1 of zero means a thin ray; otherwise the sweep
                // below uses a sphere of radius F1.
                if(Physics.Raycast(firePoint-sc.MeshRoot.forward, sc.MeshRoot.forward, out hit, gun.MaxDistance, sc.Weapons.GunLayers))
                {
                    DaProtoPuppet = hit.collider.gameObject;
                    // The hit distance replaces MaxDistance so the trail drawn below stops at the
                    // target.
                    distance = hit.distance;

                    switch(DaProtoPuppet.layer)
                    {
                        // Colliders on layers 10, 11, 19 and 26 receive the gun's damage; any
                        // other layer gets a debris effect at the hit point.
                        case 10: case 11: case 19: case 26:
                            gun.damage.SendHit(DaProtoPuppet.GetComponent<State_Controller>(),sc,sc._transform);
                        break;
                        default:
                            if(D_MainSpawner.spawn(gun.Debris))
                            {
                                D_MainSpawner.instance.tr.position = hit.point;
                                // Debris is turned to face along the surface normal.
                                D_MainSpawner.instance.tr.rotation = Quaternion.LookRotation(hit.normal, Vector3.up);
                            }
                        break;
                    }
                }
            }
            else
            {
                if(Physics.SphereCast(firePoint-sc.MeshRoot.forward, sc.Params.F1, sc.MeshRoot.forward, out hit, gun.MaxDistance, sc.Weapons.GunLayers))
                {
                    DaProtoPuppet = hit.collider.gameObject;
                    distance = hit.distance;

                    switch(DaProtoPuppet.layer)
                    {
                        // Unlike the thin ray, the sphere sweep lists no layer 11, so a collider
                        // there gets debris instead of a hit.
                        case 10: case 19: case 26:
                            gun.damage.SendHit(DaProtoPuppet.GetComponent<State_Controller>(),sc,sc._transform);
                        break;
                        default:
                            if(D_MainSpawner.spawn(gun.Debris))
                            {
                                D_MainSpawner.instance.tr.position = hit.point;
                                D_MainSpawner.instance.tr.rotation = Quaternion.LookRotation(hit.normal, Vector3.up);
                            }
                        break;
                    }
                }
            }

            // The trail runs from the chosen muzzle along MeshRoot.forward for distance: with
            // MaxDistance 20 and a hit at 7.5 the line is 7.5 long, and with no hit it is 20.
            if(gun.Trail)
            {
                Trail = D_MainSpawner.spawn(gun.Trail).GetComponent<LineRenderer>();

                if(sc.Params.P1 == 0)
                {
                    D_MainSpawner.instance.tr.position = gun.RightFire.position;
                    Trail.SetPosition(0, gun.RightFire.position);
                    Trail.SetPosition(1, (gun.RightFire.position+(sc.MeshRoot.forward*distance)));
                }
                else
                {
                    D_MainSpawner.instance.tr.position = gun.LeftFire.position;
                    Trail.SetPosition(0, gun.LeftFire.position);
                    Trail.SetPosition(1, (gun.LeftFire.position+(sc.MeshRoot.forward*distance)));
                }
            }
        }
        else
        {
            // A bullet gun spawns its projectile at the fire point, facing MeshRoot, and sets its
            // Wielder to this character.
            if(D_MainSpawner.spawn(gun.SpawnableBullet))
            {
                D_MainSpawner.instance.tr.position = firePoint;
                D_MainSpawner.instance.tr.rotation = sc.MeshRoot.rotation;
                D_MainSpawner.instance.tr.GetComponent<Bullet>().Wielder = sc._gameObject;
            }
        }

        // The muzzle flash tint lasts 0.03 s before being set back to black.
        sc.CharlieMaterial.SetColor("_Flash",gun.FlashColor);
        Tweener.DelayCall(sc,
                          (t)=>{sc.CharlieMaterial.SetColor("_Flash", Color.black);},
                          0.03f);

        // P1 of 1 emits one particle from the left gun; any other value emits from the right.
        if(sc.Params.P1 == 1)
        {
            if(gun.leftParticle) gun.leftParticle.Emit(1);
        }
        else 
            if(gun.rightParticle) gun.rightParticle.Emit(1);

        if(gun.FireFX)
            D_MainSpawner.spawn(gun.FireFX, sc.Params.P1 == 0 ? gun.RightFire : gun.LeftFire);
    }
    #endregion

    #region State Implementation................................
    /// <summary>
    /// One-time setup on the machine's INITIALIZE event. Weapons.Init runs before WeaponsCut is
    /// indexed, and the current weapon type is only re-applied after Player.Load.
    /// </summary>
    void FirstBoot()
    {
        // If no camera is set, the object named "Main Camera" is looked up.
        if(!Game_SC.GameCamera)
            Game_SC.GameCamera = GameObject.Find("Main Camera").camera;

        sc.gameCameraTransform = Game_SC.GameCamera.transform;

        sc.GUI_Setup();

        sc.Weapons.Init();
        sc.Weapons.currentCut = sc.Weapons.WeaponsCut[0];
        sc.StoreMasterCheckPoint(sc._transform);

        sc.lidsDriver = sc.GetComponent<LidsDriver>();

        // Mask used for energy weapons: floor, dynamics, destroyable and pushable layers combined.
        sc.EnergyLayers = Weapon.floorLayer | Weapon.dynamicsLayer | Weapon.destroyableLayer | Weapon.pushableLayer;

        sc.CharlieMaterial.SetColor("_Flash",Color.black);
        // The jump multiplier becomes the vertical move scale of the root motion.
        sc._rootMove.MoveVectorScale.y = sc.JumpMultiplier;
        sc.SetGauntletOff();
        sc.Properties.ResetEnergy();
        sc.Weapons.currentCut.Show(false);
        sc.lidsDriver.enabled = true;

        sc.RestoreWeapons(); //Apply Loaded Upgrades

        Player.Load();

        // The death count comes from PlayerPrefs; Dead_StateEnter writes it back under the same
        // key.
        Player.SaveGame.deaths = PlayerPrefs.GetInt("mort");

        // A loaded ranged weapon type is re-applied and stored as the last shootable type.
        if(sc.Weapons.CurrentWeaponType != WeaponType.CUT)
        {
            sc.SetWeaponType(sc.Weapons.CurrentWeaponType);
            Player.SaveGame.lastShootableType = sc.Weapons.CurrentWeaponType;
        }
    }

    /// <summary>
    /// Turns off the hit overlay, applies the difficulty's damage multiplier, moves to IDLE, spawns
    /// the entry effect and clears coins and combat flags.
    /// </summary>
    void Init_StateEnter()
    {
        sc.s_Hit.SetEnable(false);
        sc.Properties.DamageMultiplier = Player.GetDifficultyDamage();

        Change_State((byte)STATES.IDLE);
        D_MainSpawner.spawn(Game_SC.instance.EnterFX, sc._transform);

        Player.SaveGame.Coins = 0;
        Player.CombatNotifications = 0;
        Player.InCombat = false;
    }

    void Idle_StateEnter()
    {
        // The jump button's touch tracking is cleared on entering IDLE.
        sc.s_Jump.touchedOn = false;
        sc.s_Jump.touchID = -1;

        sc.canShoot = true;
        sc.shouldAttackJump = false;

        // On stairs all axes are frozen so the resting body does not slide; Idle_StateExit sets it
        // back to rotation only.
        if(sc.OnStairs) sc._rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        else sc._rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

        
        sc._animation.Stop("Push");

        sc.InputActive = true;
        sc._rootMove.enabled = true;
        sc._rigidbody.velocity = Vector3.zero;
        sc._rigidbody.useGravity = true;
       
        // Starts from "Idle" and uses the weapon's own idle clip only when that weapon's object is
        // active.
        string wanim = "Idle";

        switch(sc.Weapons.CurrentWeaponType)
        {
            case WeaponType.CUT:
                if(sc.Weapons.currentCut._gameObject.activeSelf)
                wanim = sc.Weapons.Weapons[Player.SaveGame.WeaponSlots[0]].IdleAnimation;
            break;
            case WeaponType.GUN:
                if(Player.SaveGame.WeaponSlots[1] >= 0 && sc.Weapons.Guns[Player.SaveGame.WeaponSlots[1]].rightHandSpawned.activeSelf)
                wanim = sc.Weapons.Guns[Player.SaveGame.WeaponSlots[1]].IdleAnimation;
            break;
        }

        sc._animation.CrossFade(wanim,0.08f);
    }

    /// <summary>
    /// Ground is checked first and returns to FALL; then motion above 0.4 starts RUN, jump input on
    /// layer 9 forces JUMP_A, and attacks are handled only while neither drawer has been touched.
    /// </summary>
    void Idle_StateUpdate()
    {
        sc.ShowPad();

        if(!sc.GroundCollision.IsOnGround(sc._transform))
        {
              Change_State((byte)STATES.FALL);
              return;
        }

        // No return follows this change, so the jump and attack checks below still run this
        // update.
        if(sc.GetMotionInput() > 0.4f) Change_State((byte)STATES.RUN);
        if(sc.CTRL_Jump() && sc._gameObject.layer == 9){Force_Change_State((byte)STATES.JUMP_A); return;}

        if(!sc.WeaponGUIControl.HasBeenTouched && !sc.TrapGUIControl.HasBeenTouched)
        {
            if(Game_SC.GameplayOn)
            {
                if(!DrakkarJoypad.JoyPad)
                {
                    // On-screen buttons are used only without a joypad; the cut button needs a
                    // melee slot and no firing in progress.
                    sc.s_Cut.SetEnableButton(!sc.isFiring && !(Player.SaveGame.WeaponSlots[0] < 0));
                    sc.s_Jump.SetEnableButton(!sc.isFiring);
                }
                else
                {
                    sc.s_Cut.SetEnableButton(false);
                    sc.s_Jump.SetEnableButton(false);
                }
            }

            // sc.Attacking is set in ExternalUpdate from the attack pad; CTRL_Attack is called
            // first.
            sc.CTRL_Attack();

            if(sc.Attacking)
            {

                if(!DrakkarJoypad.JoyPad)
                {
                    // With touch control the last shootable type is restored and the weapon GUI
                    // switches to tab 1 for a gun, otherwise tab 2.
                    sc.Weapons.CurrentWeaponType = Player.SaveGame.lastShootableType;

                    if(sc.Weapons.CurrentWeaponType == WeaponType.GUN) sc.WeaponGUIControl.SwitchTo(1);
                    else sc.WeaponGUIControl.SwitchTo(2);
                }

                switch(sc.Weapons.CurrentWeaponType)
                {
                    case WeaponType.GUN:
                        // A ranged attack needs an equipped slot and ammo above zero; with none,
                        // nothing fires.
                        if(Player.SaveGame.WeaponSlots[1] >= 0 && Player.SaveGame.GunsInfo[Player.SaveGame.WeaponSlots[1]].Ammo > 0) sc.PerformGunAttack();
                    break;
                    case WeaponType.ENERGY:
                        if(Player.SaveGame.WeaponSlots[2] >= 0 && Player.SaveGame.EnergyInfo[Player.SaveGame.WeaponSlots[2]].Ammo > 0) sc.PerformEnergyAttack();        
                    break;
                }
            }
            else
            {
                sc.EndAttackState();

                // Melee starts only when not firing, melee input is given and a melee slot is
                // equipped.
                if(!sc.isFiring && sc.CTRL_Melee() && Player.SaveGame.WeaponSlots[0] >= 0) Force_Change_State((byte)STATES.ATTACK_WEAPON);
            }
        }

        sc.SlideOnEnemies();
    }       

    void Idle_StateExit()
    {
        sc._rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
    }

    void Run_StateEnter()
    {
        sc.s_Jump.touchedOn = false;
        sc.s_Jump.touchID = -1;

        sc.canShoot = true;

        runanim = "Run";

        // Weapon run clips are only picked when the player has weapons; otherwise "Run" stays.
        if(Player.HasWeapons())
        switch(sc.Weapons.CurrentWeaponType)
        {
            case WeaponType.CUT:
                if(sc.Weapons.currentCut._gameObject.activeSelf)
                    runanim = sc.Weapons.Weapons[Player.SaveGame.WeaponSlots[0]].RunAnimation;
            break;
            case WeaponType.GUN:
                if(sc.Weapons.Guns[Player.SaveGame.WeaponSlots[1]].rightHandSpawned.activeSelf)
                    runanim = sc.Weapons.Guns[Player.SaveGame.WeaponSlots[1]].RunAnimation;
            break;
        }

        sc._animation.CrossFade(runanim,0.08f);
    }

    void Run_StateUpdate()
    {
        sc.ShowPad();
        // Run clip speed follows MoveScale, so slower input gives a slower run.
        sc._animation[runanim].speed = sc.MoveScale;

        // Pushing needs a Pushable set and a pushable-layer collider within 1 unit ahead; weapons
        // are hidden, Push plays and the pushed body gets the character's velocity.
        if(sc.Pushable && Physics.Raycast(sc._transform.position, sc._transform.forward, 1.0f, Weapon.pushableLayer))
        {
              sc.SetGauntletOff();
              sc.SetGunOff();

              if(sc.Weapons.currentCut)
                  sc.Weapons.currentCut.Show(false);

              sc._animation.Play("Push");
              sc.Pushable.rigidbody.velocity = sc._rigidbody.velocity;
        }
        else
        {
            sc._animation.Stop("Push");

            // Ground, jump and attack checks only run when not pushing.
            if(!sc.GroundCollision.IsOnGround(sc._transform))
            {
                  Change_State((byte)STATES.FALL);
            }
            else
            {
                if(sc.CTRL_Jump() && sc._gameObject.layer == 9){Force_Change_State((byte)STATES.JUMP_A); return;}

                if(!sc.WeaponGUIControl.HasBeenTouched && !sc.TrapGUIControl.HasBeenTouched)
                {
                    if(Game_SC.GameplayOn)
                    {
                        if(!DrakkarJoypad.JoyPad)
                        {
                            sc.s_Cut.SetEnableButton(!sc.isFiring && !(Player.SaveGame.WeaponSlots[0] < 0));
                            sc.s_Jump.SetEnableButton(!sc.isFiring);
                        }
                        else
                        {
                            sc.s_Cut.SetEnableButton(false);
                            sc.s_Jump.SetEnableButton(false);
                        }
                    }

                    sc.CTRL_Attack();

                    if(sc.Attacking)
                    {
                        if(!DrakkarJoypad.JoyPad)
                        {
                            sc.Weapons.CurrentWeaponType = Player.SaveGame.lastShootableType;

                            if(sc.Weapons.CurrentWeaponType == WeaponType.GUN) sc.WeaponGUIControl.SwitchTo(1);
                            else sc.WeaponGUIControl.SwitchTo(2);
                        }

                        switch(sc.Weapons.CurrentWeaponType)
                        {
                            case WeaponType.GUN:
                                if(Player.SaveGame.WeaponSlots[1] >= 0 && Player.SaveGame.GunsInfo[Player.SaveGame.WeaponSlots[1]].Ammo > 0)
                                    sc.PerformGunAttack();
                            break;
                            case WeaponType.ENERGY:
                                if(Player.SaveGame.WeaponSlots[2] >= 0 && Player.SaveGame.EnergyInfo[Player.SaveGame.WeaponSlots[2]].Ammo > 0)
                                    sc.PerformEnergyAttack();
                            break;
                        }
                    }
                    else
                    {
                        sc.EndAttackState();

                        if(!sc.isFiring && sc.CTRL_Melee() && Player.SaveGame.WeaponSlots[0] >= 0) Force_Change_State((byte)STATES.ATTACK_WEAPON);
                    }
                }

                sc.SlideOnEnemies();
            }
        }

        // Checked in every path that does not return: input of 0.4 or less goes back to IDLE, the
        // same threshold Idle uses, so 0.4 exactly means idle.
        if(sc.GetMotionInput() <= 0.4f) Change_State((byte)STATES.IDLE);
    }

    /// <summary>
    /// canShoot is cleared so ExternalUpdate stops showing the attack pad while airborne; the
    /// double-jump and attack-jump flags are reset for this jump.
    /// </summary>
    void JumpA_StateEnter()
    {
         sc.canShoot = false;

        Player.Notify_Jump();
        MSG_Step();


        sc.EndAttackState();

        sc.shouldDoubleJump = false;
        sc.shouldAttackJump = false;

        sc._animation.Play("JumpA");
        // The take-off lasts exactly the JumpA clip length before moving on to JUMP_B.
        Set_Timer(sc._animation["JumpA"].length, ()=>{Change_State((byte)STATES.JUMP_B);});
        sc._audioM.PlayRandomSound(sc.Sounds.Jumps,0);
    }

    void JumpA_StateUpdate()
    {
        sc.ShowPad();
        
        //For Air Movement
        sc.GetMotionInput();

        // Melee input during take-off is stored in shouldAttackJump and acted on in JUMP_B or
        // FALL.
        if(sc.Weapons.CurrentWeaponType == WeaponType.CUT && sc.CTRL_Melee()) sc.shouldAttackJump = true;
        oldVelocity = sc._rigidbody.velocity;
    }

    void JumpB_StateEnter()
    {
        sc._animation.Play("JumpB");
        Set_Timer(sc._animation["JumpB"].length,()=>{Change_State((byte)STATES.FALL);});
    }

    void JumpB_StateUpdate()
    {
        sc.ShowPad();

  		//For strafe postverlet
        if(sc._rigidbody.velocity == Vector3.zero) sc._rigidbody.velocity = oldVelocity;
        oldVelocity = sc._rigidbody.velocity;

        // Double jump is checked before the jump attack, so with both pending JUMP_D wins.
        if(sc.CTRL_Jump() || sc.shouldDoubleJump) {Force_Change_State((byte)STATES.JUMP_D); return;}

        // Here the jump attack needs the first melee weapon to be possessed and CUT to be the
        // current type; Fall checks the melee slot instead.
        if(sc.shouldAttackJump || (sc.CTRL_Melee() && Player.SaveGame.WeaponsInfo[0].Possessed && sc.Weapons.CurrentWeaponType == WeaponType.CUT)) {Force_Change_State((byte)STATES.JUMP_ATTACK_A); return;}
    }

    /// <summary>
    /// FALL sets no timer; it leaves only by landing or by a jump attack.
    /// </summary>
    void Fall_StateEnter()
    {
        sc.EndAttackState();

        sc._animation.Play("JumpC");
    }

    void Fall_StateUpdate()
    {
        sc.ShowPad();

        //For Air Movement
        sc.GetMotionInput();

  		//For strafe postverlet
        if(sc._rigidbody.velocity == Vector3.zero) sc._rigidbody.velocity = oldVelocity;
        oldVelocity = sc._rigidbody.velocity;

        // Landing is only accepted on layer 9; there is no return, so a pending shouldAttackJump
        // below still forces JUMP_ATTACK_A in the same update.
        if(sc._gameObject.layer == 9 && sc.GroundCollision.IsOnGround(sc._transform))
        {
          MSG_Step();
            Change_State((byte)STATES.IDLE);
        }

        // Fresh melee input starts a jump attack only after JUMP_B or JUMP_D, so walking off a
        // ledge from IDLE or RUN needs an already buffered shouldAttackJump.
        if(sc.shouldAttackJump || (sc.CTRL_Melee() && Player.SaveGame.WeaponSlots[0] >= 0 && (sc.prev_state == (int)STATES.JUMP_B || sc.prev_state == (int)STATES.JUMP_D ))) {Force_Change_State((byte)STATES.JUMP_ATTACK_A); return;}
    }

    void Fall_StateExit()
    {
          sc.CanControlGUI = true;
    }

    /// <summary>
    /// The double jump ends 0.04 s before its clip does: a 0.5 s JumpD clip moves to FALL after
    /// 0.46 s.
    /// </summary>
    void JumpD_StateEnter()
    {
        sc.ShowPad();
        sc.SetGunOff();
        sc._animation.Play("JumpD");
        Set_Timer(sc._animation["JumpD"].length-0.04f,()=>{Change_State((byte)STATES.FALL);});
    }

    void JumpD_StateUpdate()
    {
        sc.ShowPad();

        // Melee during the double jump is buffered if the first melee weapon is possessed.
        if(sc.CTRL_Melee() && Player.SaveGame.WeaponsInfo[0].Possessed) sc.shouldAttackJump = true;
    }

    /// <summary>
    /// Shows the melee weapon from slot 0 and leaves for IDLE if CUT is not the current type.
    /// currentCombo (0 to 4) indexes AttacksWeapon, so that list needs at least five clips, and it
    /// picks the sound: 0–1 small, 2–3 medium, 4 big.
    /// </summary>
    void AttackW_StateEnter()
    {
        sc.Weapons.currentCut = sc.Weapons.WeaponsCut[Player.SaveGame.WeaponSlots[0]];
        sc.Weapons.currentCut.Show(true);

        sc.SetGauntletOff();

        if(sc.Weapons.CurrentWeaponType != WeaponType.CUT) {Force_Change_State((byte)STATES.IDLE); return;}

        sc.attackTime = 0;
        sc.isInCombo = false;
        sc.lastAttackAnim = sc.AttacksWeapon[sc.currentCombo];     
        sc.currentAttack = sc._animation[sc.lastAttackAnim];

        sc._animation.Play(sc.lastAttackAnim);

        switch(sc.currentCombo)
        {
            case 0: case 1:
                sc._audioM.PlayRandomSound(sc.Sounds.AttacksSmall,0);
            break;
            case 2: case 3:
                sc._audioM.PlayRandomSound(sc.Sounds.AttacksMed,0);
            break;
            case 4:
                sc._audioM.PlayRandomSound(sc.Sounds.AttacksBig,0);
            break;

        }

        sc.currentAttack.time = 0;
        sc.currentAttack.speed = sc.Weapons.currentCut.Speed;

        // The timer is the clip length divided by the weapon speed: a 0.9 s clip at speed 1.5
        // gives 0.6 s, after which AttackW_StateTimer runs.
        Set_Timer(sc.currentAttack.length/sc.currentAttack.speed);
    }

    void AttackW_StateUpdate()
    {
        sc.ShowPad();

        // Jump cancels the combo and resets it to the first swing.
        if(sc.CTRL_Jump())
        {
            sc.isInCombo = false;
            sc.currentCombo = 0;
            Change_State((byte)STATES.JUMP_A);
        }
        else if(!sc.isInCombo && sc.Weapons.CurrentWeaponType == WeaponType.CUT && sc.attackTime < sc.currentAttack.length && sc.CTRL_Melee() && sc.currentCombo < 4)
        {
            sc.isInCombo = true;
        }

        // Movement input is read on every swing except the fifth.
        if(sc.currentCombo != 4) sc.GetMotionInput();

        sc._rootMove.MoveVectorScale.z = 1;
        sc.attackTime += DrakkarTime.DeltaTime();
    }

    /// <summary>
    /// A queued combo moves to the next swing and forces ATTACK_WEAPON again so the enter handler
    /// plays the next clip; since queuing stops at 4, the index never goes past 4.
    /// </summary>
    void AttackW_StateTimer()
    {
        if(sc.isInCombo)
        {
            sc.currentCombo += 1;

            if(sc.lastPuppetHit)
            {
                Vector3 hitDirection = sc.lastPuppetHit._transform.position - sc._transform.position;
                // Turns toward the last puppet hit before the next swing, using the same Atan2 yaw
                // as MSG_Hit.
                sc._rootMove.SetOrientation(Mathf.Atan2(hitDirection.x, hitDirection.z) * Mathf.Rad2Deg);
                sc.lastPuppetHit = null;
            }
            
            Force_Change_State((byte)STATES.ATTACK_WEAPON);
        }
        else
        {
            sc.isInCombo = false;
            sc.currentCombo = 0;
            // Without a queued swing the combo resets and the character returns to IDLE.
            Change_State((byte)STATES.IDLE);
        }
    }

    /// <summary>
    /// Clears the remembered target and turns the melee weapon off on any exit, including jump
    /// cancels.
    /// </summary>
    void AttackW_StateExit()
    {
        sc.lastPuppetHit = null;
        sc.Weapons.currentCut.TurnOnOff(false);
    }

    /// <summary>
    /// Switches to the melee weapon from slot 0, hides the gun and moves the weapon GUI to tab 0;
    /// the rise moves to JUMP_ATTACK_B 0.08 s before the Att6_A clip ends.
    /// </summary>
    void JAttack_A_StateEnter()
    {
        sc._rootMove.Motion = Vector3.zero;
        Player.Notify_JumpAttack();

        sc.EndAttackState();

        sc.Attacking = false;

        sc.Weapons.CurrentWeapon = Player.SaveGame.WeaponSlots[0];
        sc.SetGunOff();
        sc.WeaponGUIControl.SwitchTo(0);
        sc.SetGauntletOff();

        sc.SetWeaponType(WeaponType.CUT);

        sc.Weapons.currentCut.Show(true);

        sc._animation.Play("Att6_A");

        Set_Timer_ChangeState(sc._animation["Att6_A"].length-0.08f, (byte)STATES.JUMP_ATTACK_B);
        sc._audioM.PlayRandomSound(sc.Sounds.AttacksBig,0);
    }

    void JAttack_B_StateEnter()
    {
        // The dive switches to layer 21; leaving this state restores layer 9.
        sc._gameObject.layer = 21;

        // The melee weapon is turned off as the dive begins.
        sc.Weapons.currentCut.TurnOnOff(false);
        sc._animation.CrossFade("Att6_B",0.08f);
    }

    void JAttack_B_StateUpdate()
    {
        sc.ShowPad();

        sc.GetMotionInput();

        // The dive ends on IsOnRealGround, not on the IsOnGround test used by the other states.
        if(sc.GroundCollision.IsOnRealGround(sc._transform))
            Force_Change_State((byte)STATES.JUMP_ATTACK_C);
    }

    /// <summary>
    /// Landing of the dive: motion stops, layer 9 returns and IDLE follows once Att6_C has played.
    /// </summary>
    void JAttack_C_StateEnter()
    {
        sc._rootMove.Motion = Vector3.zero;
        sc._gameObject.layer = 9;

        sc._animation.Play("Att6_C");
        Set_Timer_ChangeState(sc._animation["Att6_C"].length, (byte)STATES.IDLE);
    }

    void Hit_StateEnter()
    {
        // The states that read no input give no motion; the jump states carry theirs.
        sc._rootMove.Motion = Vector3.zero;
        sc.EndAttackState();
        if(sc.Weapons.currentCut) sc.Weapons.currentCut.TurnOnOff(false);

        sc.CurrentActivator = null;

        sc.isInCombo = false;
        sc.currentCombo = 0;

        // One of five hit clips; the integer Random.Range excludes 5, so HitAnims needs at least
        // entries 0 to 4.
        string hitAt = Puppet_SC.HitAnims[UnityEngine.Random.Range(0, 5)];

        sc._animation.Play(hitAt);
        // Returns to IDLE 0.08 s before the hit clip ends.
        Set_Timer_ChangeState(sc._animation[hitAt].length-0.08f, (byte)STATES.IDLE);

        sc._audioM.PlayRandomSound(sc.Sounds.Hits,0);
    }

    /// <summary>
    /// Input and root motion are turned off so only the physics impulse moves the body, and IDLE
    /// follows after a fixed 0.3 s whatever the clip length.
    /// </summary>
    void Knocked_StateEnter()
    {
        sc._rootMove.Motion = Vector3.zero;
        sc.EndAttackState();
        sc.currentCombo = 0;

        if(sc.Weapons.currentCut) sc.Weapons.currentCut.TurnOnOff(false);
        sc.CurrentActivator = null;
        sc.InputActive = false;

        sc.isInCombo = false;
        sc._animation.Play("Knockback");
        sc._rootMove.enabled = false;
        sc._rigidbody.useGravity = true;
        sc._rigidbody.velocity = Vector3.zero;
        StartCoroutine(ApplyImpulse());
        Set_Timer_ChangeState(0.3f, (byte)STATES.IDLE);

        sc._audioM.PlayRandomSound(sc.Sounds.Hits,0);
    }

    /// <summary>
    /// Waits until the end of the frame, then pushes away from the attacker (the negated
    /// Hitdirection) and upward in one mass-dependent impulse.
    /// </summary>
    IEnumerator ApplyImpulse()
    {
        yield return new WaitForEndOfFrame();
        sc._rigidbody.AddForce(-sc.Hitdirection*0.06f+Vector3.up*150,ForceMode.Impulse);
    }

    void Knocked_StateUpdate()
    {
    }

    /// <summary>
    /// Reverses the current velocity, then toggles gravity and kinematic mode off and on, ending
    /// with gravity on and a non-kinematic body.
    /// </summary>
    void Knocked_StateExit()
    {
        sc._rigidbody.velocity = -sc._rigidbody.velocity;
        sc._rigidbody.useGravity = false;
        sc._rigidbody.useGravity = true;

        sc._rigidbody.isKinematic = true;
        sc._rigidbody.isKinematic = false;
    }

    /// <summary>
    /// Saves the death count after Player.Notify_Death, stops weapons and GUI, ragdolls the
    /// character and tells the camera.
    /// </summary>
    void Dead_StateEnter()
    {
        Player.Notify_Death();

        PlayerPrefs.SetInt("mort", Player.SaveGame.deaths);

        sc.lidsDriver.enabled = false;

        sc.EndAttackState();

        sc.HidePad();
        sc._animation.Stop();
        sc.SetGauntletOff();

        sc.Properties.StopFire();
        sc.SetGunOff();
        Player.CombatNotifications = 0;

        sc.Weapons.currentCut.TurnOnOff(false);
        sc.Weapons.currentCut.Show(false);

        sc.DieWithRagdoll();

        Camera_SC.instance.Get_Msg("CharlieIsDead",sc);

        // Slow motion at 0.4 with a 0.003 s physics step, undone by the delayed call after 0.5 s.
        Time.timeScale = 0.4f;
        Time.fixedDeltaTime = 0.003F;
        Tweener.DelayCall(sc,
                          (t)=>{ Time.timeScale = 1; Time.fixedDeltaTime = Game_SC.instance.fixedTime; },
                          0.5f);

        sc._audioM.PlayRandomSound(sc.Sounds.Deaths,0);

        // After 5 s Dead_StateTimer runs and sets the time settings back again.
        Set_Timer(5);
    }

    void Dead_StateTimer()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = Game_SC.instance.fixedTime;
        // In SAVE mode the level reloads; in any other mode the game controller gets "survDead".
        if(Player.GameMode == ePlayerMode.SAVE) NewLevel.ReloadLevel(); else Game_SC.instance.Get_Msg("survDead",sc);
    }

    /// <summary>
    /// Renderers and gravity are switched back on when leaving DEAD.
    /// </summary>
    void Dead_StateExit()
    {
        foreach(Renderer r in sc.Meshes) r.enabled = true;
        sc._rigidbody.useGravity = true;
    }

    /// <summary>
    /// Entered from MSG_DieFall: motion, weapons and the pad are stopped, the camera's mode is
    /// saved and it stops following, and after 2 s the checkpoint is restored.
    /// </summary>
    void DeadFall_StateEnter()
    {
        sc._rootMove.Motion = Vector3.zero;
        Player.Notify_Fall();

        sc.EndAttackState();

        sc.HidePad();
        sc._animation.Stop();
        sc.SetGauntletOff();

        sc.Properties.StopFire();

        sc.Weapons.currentCut.TurnOnOff(false);
        sc.Weapons.currentCut.Show(false);

        Camera_SC.instance.SaveMode();
        Camera_SC.instance.Get_Msg("NoMove",sc);
        Set_Timer(2); 
        
        sc._audioM.PlayRandomSound(sc.Sounds.Falls,0);
    }

    void DeadFall_StateTimer()
    {
        // The checkpoint is loaded before IDLE, so IDLE's enter handler runs at the restored
        // position.
        sc.LoadCheckPoint();
        Change_State((byte)STATES.IDLE);
    }

    void DeadFall_StateExit()
    {
        foreach(Renderer r in sc.Meshes) r.enabled = true;
        sc._rigidbody.useGravity = true;
    }

    /// <summary>
    /// Needs sc.CurrentActivator to be set, as ExternalUpdate checks before forcing this state; the
    /// character turns to face it first.
    /// </summary>
    void ActivateObject_StateEnter()
    {
        sc._rootMove.Motion = Vector3.zero;
        sc.EndAttackState();

        Vector3 dir = (sc.CurrentActivator._transform.position - sc._transform.position).normalized;
        sc.MoveDir = Mathf.Atan2(dir.x,  dir.z) * Mathf.Rad2Deg;
        sc._rootMove.SetOrientation(sc.MoveDir);

        if(sc.CurrentActivator.NeedsCharlieActivation)
        {
            // An empty NeedsKey means no key is needed; a missing key returns to IDLE before any
            // message is sent.
            if(sc.CurrentActivator.NeedsKey != string.Empty && !sc.CurrentActivator.HasKey) {Change_State((byte)STATES.IDLE); return;}
            sc._animation.Play("Lever");
            // The lever pose lasts its clip length divided by its playback speed.
            Set_Timer_ChangeState(sc._animation["Lever"].length/sc._animation["Lever"].speed, (byte)STATES.IDLE);

            sc.Weapons.currentCut.Show(false);
            sc.SetGunOff();
        }
        else 
        {
            Change_State((byte)STATES.IDLE);
        }

        // Toggles the activator: it gets "off" when active and "on" otherwise, for both the lever
        // and the no-lever path.
        sc.CurrentActivator.Get_Msg((sc.CurrentActivator.Active ? "off" : "on"),sc);
    }

    /// <summary>
    /// Returns at once when there is no main GUI, which also skips the invulnerability countdown
    /// and weapon switching.
    /// </summary>
    void ExternalUpdate()
    {
        if(!D_DrakkarGUI.MainGUI) return;
        //Manage Active button

        if(sc.canShoot
        && Game_SC.GameplayOn
        && sc.WeaponGUIControl != null
        && !sc.WeaponGUIControl.HasBeenTouched
        && sc.s_Jump != null
        && sc.current_state != (int)STATES.FALL
        &&!DrakkarInput.IsInside(sc.s_Jump))
        {
            // The attack pad is shown only with a gun or energy slot equipped, and with a joypad
            // Attacking is left as it was.
            if(Player.SaveGame.WeaponSlots[1] >= 0 || Player.SaveGame.WeaponSlots[2] >= 0)
            {
                if(!DrakkarJoypad.JoyPad)
                    sc.Attacking = sc.ShowAttackPad();
            }
        }
        else
        {
            // Any failed condition above, including being in FALL or touching the jump button,
            // clears Attacking.
            sc.Attacking = false;
        }

        // Drawers track input only when there are items and gameplay is on, and open only with
        // more than one item.
        sc.WeaponGUIControl.s_Drawer.DrivenBy.Tracker.Enable = (Player.HasWeapons() && Game_SC.GameplayOn);
        sc.WeaponGUIControl.CanBeOpened = Player.WeaponsNumber() > 1;

        sc.TrapGUIControl.s_Drawer.DrivenBy.Tracker.Enable =  Player.HasTraps() && Game_SC.GameplayOn;
        sc.TrapGUIControl.CanBeOpened = Player.TrapsNumber() > 1;

        sc.ShowHideGUI();

        // The overlay gets a random roll when it first appears, uses hitFX as alpha and fades by
        // one per second: 0.6 clears in about 0.6 s.
        if(sc.hitFX > 0)
        {
            if(!sc.s_Hit.enable)
            {
	            sc.s_Hit.SetRoll(Random.Range(0f, 360f));
	            sc.s_Hit.SetEnable(true);
            }

            sc.s_Hit.SetAlpha(sc.hitFX);
            sc.hitFX -= Time.deltaTime;
            sc.hitFX = Mathf.Clamp01(sc.hitFX);
        }
        else
        {
              sc.hitFX = 0;
        }

        // The activation prompt is handled only outside combat, in IDLE, with a free activator.
        if(!Player.InCombat && sc.current_state == (int)STATES.IDLE && sc.CurrentActivator && !sc.CurrentActivator.busy)
        {
			// In a cinematic the balloon is hidden and the rest of this update is skipped.
			if(sc.CurrentActivator.InCinematic)
			{
			    Game_SC.instance.HideGearBalloon();
			    return;
			}	

            // Key-locked activators show the balloon with their key status unless they are
            // once-only and already used.
            if(sc.CurrentActivator.NeedsKey != string.Empty)
            {
                if(!sc.CurrentActivator.ActivateOnce || (sc.CurrentActivator.ActivateOnce && !sc.CurrentActivator.AlreadyActivated))
                    Game_SC.instance.ShowGearBalloon(sc.CurrentActivator.HasKey);
            }
            else
            {
                if(sc.CurrentActivator.ActivateOnce && sc.CurrentActivator.AlreadyActivated)
                    Game_SC.instance.HideGearBalloon();
                else
                    Game_SC.instance.ShowGearBalloon(true);
            }

            // The activate input hides the balloon and forces ACTIVATE_OBJECT.
            if(DrakkarJoypad.Activate())
            if(!Player.InCombat)
            {
                Game_SC.instance.HideGearBalloon();
                Force_Change_State((byte)STATES.ACTIVATE_OBJECT);
                return;
            }
        }
        
        sc.Properties.HandleFire();
        // The countdown cannot go below zero: 0.25 s lasts about 15 updates at 60 per second.
        sc.postHitInvulnerability = Mathf.Clamp01(sc.postHitInvulnerability - Time.deltaTime);

        sc.HandleTrapChange();
        sc.HandleWeaponChange();

        // The melee weapon is hidden whenever a ranged type is selected and it is still shown.
        if(sc.Weapons.CurrentWeaponType != WeaponType.CUT && sc.Weapons.currentCut.Active) sc.Weapons.currentCut.Show(false);
    }
    #endregion
}
