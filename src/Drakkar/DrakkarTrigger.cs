/*
 * Routes Unity's trigger enter and exit callbacks to virtual methods that subclasses override. It
 * draws a Trigger icon and the subclass's gizmos only while the static Gizmo flag is set.
 */
using UnityEngine;

namespace Drakkar
{
	public class DrakkarTrigger : MonoBehaviour
	{
		public static bool Gizmo;
		
		void OnTriggerEnter(Collider c)
		{
			TriggerEnter(c);
		}
		
		void OnTriggerExit(Collider c)
		{
			TriggerExit(c);
		}
		
		public virtual void TriggerEnter(Collider c)
		{
		}
		
		public virtual void TriggerExit(Collider c)
		{
		}
		
		public virtual void OtherGizmos()
		{
		}
		
		void OnDrawGizmos()
		{
			if(!Gizmo) return;
			Gizmos.DrawIcon(transform.position, "Trigger");
			OtherGizmos();
		}
	}
}
