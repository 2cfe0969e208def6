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
			float x = Motion.x * MoveVectorScale.x, z = Motion.z * MoveVectorScale.z;
			float s = Mathf.Sin(yaw * Mathf.PI / 180f), c = Mathf.Cos(yaw * Mathf.PI / 180f);
			Vector3 v = rb.velocity;
			v.x = c * x + s * z;
			v.z = c * z - s * x;
			if(Motion.y != 0f) v.y = Motion.y * MoveVectorScale.y;
			rb.velocity = v;
		}
	}
}
