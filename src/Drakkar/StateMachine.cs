/*
 * A non-generic base that lets controllers link, message and restart a machine without knowing its
 * type.
 */
using UnityEngine;

namespace Drakkar
{
	public abstract class StateMachine : MonoBehaviour
	{
		public abstract void Change_State(byte s);
		
		internal abstract void Link();
		internal abstract void Handle_Msg(string msg);
		internal abstract void Restart();
	}
}
