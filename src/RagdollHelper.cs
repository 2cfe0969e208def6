/*
 * Resets a ragdoll each time it is enabled and freezes it when disabled. Limb rotations are cached
 * at Awake and restored on enable; the impact bodies are switched between kinematic and simulated
 * with their velocities cleared, and one of them is picked at random as impact.
 */
using UnityEngine;

public class RagdollHelper : MonoBehaviour
{
	public Transform Head;
	public Transform LeftArm;
	public Transform RightArm;
	public Transform LeftLeg;
	public Transform RightLeg;
	
	public Rigidbody[] ImpactPoints;
	internal Rigidbody impact;
	
	internal Rigidbody _rigidbody;
	internal GameObject _gameObject;
	internal Transform _transform;
	
	int i,impactLength;
	void Awake()
	{
		_gameObject = gameObject;
		_transform = transform;
		_rigidbody = rigidbody;
		impactLength = ImpactPoints.Length;
		// Rest poses cached once so each enable restores the same start pose.
		qHead = Head.localRotation;
		qLeftArm = LeftArm.localRotation;
		qRightArm = RightArm.localRotation;
		qLeftLeg = LeftLeg.localRotation;
		qRightLeg = RightLeg.localRotation;
	}
	
	void OnEnable()
	{
		// ImpactPoints must have at least one entry, or this index is out of range.
		impact = ImpactPoints[Random.Range(0,impactLength)];
		Head.localRotation = qHead;
		LeftArm.localRotation = qLeftArm;
		RightArm.localRotation = qRightArm;
		LeftLeg.localRotation = qLeftLeg;
		RightLeg.localRotation = qRightLeg;
		
		UnPause();
	}
	
	void OnDisable()
	{
		Pause();
	}
	
	public void Pause()
	{
		for(i=0;i<impactLength;i++)
		{
			ImpactPoints[i].useGravity = false;
			ImpactPoints[i].isKinematic = true;
		}
	}
	
	public void UnPause()
	{
		for(i=0;i<impactLength;i++)
		{
			ImpactPoints[i].isKinematic = false;
			// Velocities are cleared so motion from the previous use does not carry over.
			ImpactPoints[i].velocity = Vector3.zero;
			ImpactPoints[i].angularVelocity = Vector3.zero;
			ImpactPoints[i].useGravity = true;
		}
	}
	
	Quaternion qHead,qLeftArm,qRightArm,qLeftLeg,qRightLeg;
}
