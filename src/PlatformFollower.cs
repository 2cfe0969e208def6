/*
 * Each frame it parents this object to the platform set by PlatformDriver, and unparents it to the
 * scene root once that platform is cleared.
 */
using UnityEngine;

public class PlatformFollower : MonoBehaviour
{
	
	
	internal Rigidbody _platform;
	
	Transform _transform;
	Transform _parent;
	
	void Awake()
	{
		_transform = transform;
		_parent = _transform.parent;
	}
	
	void Update()
	{
		if (_platform)
		{
			if (_parent == null)
			{
				_transform.parent = _platform.transform;
				_parent = _platform.transform;
			}
		}
		else if (_parent != null)
		{
			_transform.parent = null;
			_parent = null;
		}
	}
}
