using UnityEngine;

/// <summary>
/// Casts a short ray down from just above the feet.
/// </summary>
[System.Serializable]
public class GroundCollision
{
	public float Offset = 0.1f;
	public float Distance = 0.3f;
	public int GroundLayers = Weapon.dynamicsLayer | Weapon.floorLayer | Weapon.pushableLayer;
	
	public bool IsOnGround(Transform t)
	{
		return Physics.Raycast(t.position + Vector3.up * Offset, Vector3.down, Distance, GroundLayers);
	}
	
	public bool IsOnRealGround(Transform t)
	{
		return Physics.Raycast(t.position + Vector3.up * Offset, Vector3.down, Distance, Weapon.floorLayer);
	}
}
