using UnityEngine;

namespace Drakkar
{
	// Moves its rigidbody by the owner's Motion (local: z forward, units a second), turned to the
	// orientation and scaled by MoveVectorScale
	public class RootMove : MonoBehaviour
	{
		public Vector3 MoveVectorScale = new Vector3(1f, 1f, 1f);
		
		internal Vector3 Motion;
		
		float yaw;
		
		public void SetOrientation(float degrees)
		{
			yaw = degrees;
			transform.rotation = Quaternion.Euler(0f, degrees, 0f);
		}
		
		void FixedUpdate()
		{
			Rigidbody rb = rigidbody;
			Vector3 d = Quaternion.Euler(0f, yaw, 0f) * new Vector3(Motion.x * MoveVectorScale.x, 0f, Motion.z * MoveVectorScale.z);
			Vector3 v = rb.velocity;
			v.x = d.x;
			v.z = d.z;
			if(Motion.y != 0f) v.y = Motion.y * MoveVectorScale.y;
			rb.velocity = v;
		}
	}
}
