/*
 * Hands this rigidbody to any colliding PlatformFollower and clears it when contact ends, so the
 * follower can parent itself to the platform.
 */
using UnityEngine;

public class PlatformDriver : MonoBehaviour
{
	
	PlatformFollower _player;
	Rigidbody _rigidbody;
	
	void Awake()
	{
		_rigidbody = rigidbody;
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		_player = collisionInfo.collider.GetComponent<PlatformFollower>();
		if (_player)
		{
			_player._platform = _rigidbody;
		}
	}
	
	void OnCollisionExit(Collision collisionInfo)
	{
		_player = collisionInfo.collider.GetComponent<PlatformFollower>();
		
		if (_player)
		{
			_player._platform=null;
		}
	}
}
