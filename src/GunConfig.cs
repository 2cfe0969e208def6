/*
 * Serializable inspector settings for a gun: its starting ammo and range, the muzzle points and
 * prefabs used when it fires, its damage and flash colour, and the names of the animation clips it
 * plays.
 */
using UnityEngine;
using Drakkar;

[System.Serializable]
public class GunConfig
{
	public int DefaultAmmo = 20;
	public float MaxDistance = 20;
	public Transform RightFire;
	public Transform LeftFire;
	public SoundFX[] ShotSound;
	[Spawnable]
	public GameObject SpawnableBullet;
	[Spawnable]
	public GameObject Debris;
	[Spawnable]
	public GameObject Trail;
	[Spawnable]
	public GameObject FireFX;
	public Damage damage = new Damage();
	public Color FlashColor = Color.white;
	public ParticleSystem leftParticle;
	public ParticleSystem rightParticle;
	public string IdleAnimation = "Idle";
	public string RunAnimation = "Run";
	public string FireAnimation = "Fire";
	public GameObject rightHandSpawned;
}
