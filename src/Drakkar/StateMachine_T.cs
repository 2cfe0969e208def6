/*
 * Runs a byte-indexed state machine bound to the component of type T on the same object. A
 * subclass calls Init_StateMachine from its Awake; that links the controller and runs
 * Setup_States, where Edit_State picks the state that Set_State_Event and Register_State_Msg fill.
 * Start runs INITIALIZE and then enters the current state. Each Tick runs the first-frame,
 * external and current-state update handlers and one optional timer, in Update or, for a
 * State_Controller_L, in LateUpdate. Every change copies the current and previous state into the
 * controller.
 */
using System;
using System.Collections.Generic;

namespace Drakkar
{
	public abstract class StateMachine<T> : StateMachine where T : State_Controller
	{
		internal T sc;
		
		Action[] events;
		Action[,] stateEvents;
		Dictionary<string, Action> msgs;
		Dictionary<string, Action>[] stateMsgs;
		byte initial, current, prev, edit;
		bool started, firstFrame;
		float timer;
		int timerFrame;
		Action timerCall;
		
		protected void Init_StateMachine(byte count, byte initialState)
		{
			// Three machine events and four events per state, matching the counts of the two
			// enums.
			events = new Action[3];
			stateEvents = new Action[count, 4];
			msgs = new Dictionary<string, Action>();
			stateMsgs = new Dictionary<string, Action>[count];
			initial = current = prev = initialState;
			started = firstFrame = false;
			timerCall = null;
			Link();
			Setup_States();
		}
		
		protected abstract void Setup_States();
		
		internal override void Link()
		{
			sc = GetComponent<T>();
			if(sc == null) return;
			sc.State_Machine = this;
			sc.current_state = current;
			sc.prev_state = prev;
		}
		
		protected void Edit_State(byte s)
		{
			edit = s;
		}
		
		protected void Set_State_Event(SM_STATE_EVENT e, Action fn)
		{
			stateEvents[edit, (int)e] = fn;
		}
		
		protected void Set_Event(SM_MACHINE_EVENT e, Action fn)
		{
			events[(int)e] = fn;
		}
		
		protected void Register_Msg(string msg, Action fn)
		{
			msgs[msg] = fn;
		}
		
		protected void Register_State_Msg(string msg, Action fn)
		{
			// A state's message table is created on its first registration, so states without
			// messages keep null.
			if(stateMsgs[edit] == null) stateMsgs[edit] = new Dictionary<string, Action>();
			stateMsgs[edit][msg] = fn;
		}
		
		void Start()
		{
			if(sc == null) Link();
			byte s = current;
			Call(events[(int)SM_MACHINE_EVENT.INITIALIZE]);
			started = true;
			// a boot handler that changed state has entered it already
			if(current == s) Call(stateEvents[s, (int)SM_STATE_EVENT.ON_ENTER]);
		}
		
		void Update()
		{
			if(!(sc is State_Controller_L)) Tick();
		}
		
		void LateUpdate()
		{
			if(sc is State_Controller_L) Tick();
		}
		
		void Tick()
		{
			if(!firstFrame)
			{
				firstFrame = true;
				Call(events[(int)SM_MACHINE_EVENT.FIRST_FRAME]);
			}
			Call(events[(int)SM_MACHINE_EVENT.UPDATE_EXTERNAL]);
			Call(stateEvents[current, (int)SM_STATE_EVENT.ON_UPDATE]);
			
			// counted from the frame after it was set, so it fires after t
			if(timerCall != null && timerFrame != UnityEngine.Time.frameCount && (timer -= DrakkarTime.DeltaTime()) <= 0)
			{
				Action fn = timerCall;
				timerCall = null;
				fn();
			}
		}
		
		public override void Change_State(byte s)
		{
			if(s != current) Force_Change_State(s);
		}
		
		public void Force_Change_State(byte s)
		{
			Call(stateEvents[current, (int)SM_STATE_EVENT.ON_EXIT]);
			prev = current;
			current = s;
			sc.prev_state = prev;
			sc.current_state = current;
			// The timer is cleared before ON_ENTER runs, so a timer set by the new state's enter
			// handler survives the change.
			timerCall = null;
			Call(stateEvents[s, (int)SM_STATE_EVENT.ON_ENTER]);
		}
		
		internal override void Handle_Msg(string msg)
		{
			// a message before the machine's Awake finds no handlers
			if(msgs == null) return;
			Action fn;
			Dictionary<string, Action> m = stateMsgs[current];
			// The current state's handler runs before the machine-wide one, and both run when a
			// message is registered at both levels.
			if(m != null && m.TryGetValue(msg, out fn)) fn();
			if(msgs.TryGetValue(msg, out fn)) fn();
		}
		
		internal override void Restart()
		{
			// Does nothing before Start has run; otherwise Change_State skips the reset when the
			// machine is already in the initial state.
			if(started) Change_State(initial);
		}
		
		// One timer per machine; every state change clears it
		protected void Set_Timer(float t)
		{
			Set_Timer(t, () => Call(stateEvents[current, (int)SM_STATE_EVENT.ON_TIMER]));
		}
		
		protected void Set_Timer(float t, Action fn)
		{
			timer = t;
			timerFrame = UnityEngine.Time.frameCount;
			timerCall = fn;
		}
		
		protected void Set_Timer_ChangeState(float t, byte s)
		{
			Set_Timer(t, () => Change_State(s));
		}
		
		static void Call(Action fn)
		{
			if(fn != null) fn();
		}
	}
}
