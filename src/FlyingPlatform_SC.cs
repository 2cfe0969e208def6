/*
 * Holds the settings and runtime values that the platform's state machine reads to lerp between
 * cached start and end positions over Speed seconds, shaped by Ease; in the editor it draws that
 * path as gizmos.
 */
using UnityEngine;
using Drakkar;

public class FlyingPlatform_SC : State_Controller
{
	/// <summary>
	/// Seconds per leg rather than units per second, because progress is elapsed time divided by
	/// Speed.
	/// </summary>
	public float Speed = 1f;
	public AnimationCurve Ease;
	
	public bool StartStill = false;
	public bool Once = false;
	public Transform Start, End;
	public SoundFX Sound;
	
	internal Vector3 start, end;
	/// <summary>
	/// Seconds elapsed on the current leg, reset to zero whenever a leg starts.
	/// </summary>
	internal float TrailLength = 0f;

	void OnDrawGizmos()
	{
		if(Gizmo)	{
			if(!Start || !End)	{
				Gizmos.DrawIcon(transform.position, "Error");
				return;
			}
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(Start.position, 0.3f);
			Gizmos.DrawWireSphere(End.position, 0.3f);
			Gizmos.DrawLine(Start.position, End.position);
			Gizmos.color = Color.green;
			Gizmos.DrawLine(transform.position, Start.position);
			Gizmos.DrawLine(transform.position, End.position);
		}
	}
}
