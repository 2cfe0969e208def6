using UnityEngine;
using Drakkar;

[System.Serializable]
public class TrapConfig
{
	/// <summary>
	/// DefaultAmmo is what each trap pickup adds.
	/// </summary>
	public int DefaultAmmo = 3;
	public bool Instant;
	[Spawnable]
	public GameObject Prefab;
}
