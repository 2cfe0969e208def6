/*
 * Caches an object's common components in Awake, creates an AudioManager when an AudioSource is
 * present, and links to a StateMachine on the same object. Get_Msg passes messages to that
 * machine, looking it up again if Awake has not found it yet. Subclasses add their own setup in
 * SC_Awake.
 */
using UnityEngine;

namespace Drakkar
{
	public class State_Controller : MonoBehaviour
	{
		public bool Gizmo;
		
		internal SC_Params Params;
		internal GameObject _gameObject;
		internal Transform _transform;
		internal Rigidbody _rigidbody;
		internal Animation _animation;
		internal AudioManager _audioM;
		internal SkinSwitcher _skin;
		internal RootMove _rootMove;
		internal StateMachine State_Machine;
		internal byte current_state, prev_state;
		
		void Awake()
		{
			_gameObject = gameObject;
			_transform = transform;
			_rigidbody = rigidbody;
			_animation = animation;
			_rootMove = GetComponent<RootMove>();
			_skin = GetComponent<SkinSwitcher>();
			Params = new SC_Params();
			// The manager uses the object's existing sources, with one channel by default.
			if(GetComponent<AudioSource>()) _audioM = new AudioManager(_gameObject);
			
			// the machine may have woken first
			State_Machine = GetComponent<StateMachine>();
			if(State_Machine) State_Machine.Link();
			
			SC_Awake();
		}
		
		protected virtual void SC_Awake()
		{
		}
		
		public void Get_Msg(string msg, State_Controller sender)
		{
			if(!State_Machine) State_Machine = GetComponent<StateMachine>();
			if(State_Machine) State_Machine.Handle_Msg(msg);
		}
		
		// Back to the initial state; nothing before the machine has started
		public void Reset()
		{
			if(State_Machine) State_Machine.Restart();
		}
	}
}
