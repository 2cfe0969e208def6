/*
 * Draws a "SH9Pivot" icon in the editor and disables its own updates at Awake.
 */
using UnityEngine;

public class SH9Pivot : MonoBehaviour
{
	void Awake()
	{
		enabled = false;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position,"SH9Pivot");
	}
	
	Transform _transform;
}
