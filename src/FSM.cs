/*
 * Generic finite state machine that maps each state key to a BaseState component and to a table of
 * event-to-target transitions. States are added with AddState and transitions with RegistEvent,
 * then ChangeState, CommnadState or ChangeBeforeState move between them. A move calls OnExit on
 * the current state, and its callback updates Before_State and Current_State and then calls
 * OnEnter on the new state.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSM<State, Event, Parent> {

	/// <summary>
	/// Transition table: for each state, the target state for each event.
	/// </summary>
	Dictionary<State, Dictionary<Event, State>> m_FiniteStateMap = null;
	Dictionary<State, BaseState<Event>> m_StateMap = null;

	public FSM()
	{
		m_FiniteStateMap = new Dictionary<State, Dictionary<Event, State>>();
		m_StateMap = new Dictionary<State, BaseState<Event>>();
	}

	public State Before_State
	{ get; private set; }

	public State Current_State
	{
		get; private set;
	}

	public BaseState<Event> Current 
	{
		get {
			return m_StateMap[Current_State];
		}

	}

	public void Clear()
	{
		m_FiniteStateMap.Clear ();
		m_StateMap.Clear ();
		// After Clear the maps are null, so AddState and RegistEvent throw on this instance from
		// then on.
		m_FiniteStateMap = null;
		m_StateMap = null;
	}

	public void AddState(State _state, BaseState<Event> _stateinterface)
	{
		if (_stateinterface == null) {
			Debug.Log (_state);
			return;
		}

		m_StateMap.Add (_state, _stateinterface);
		_stateinterface.enabled = false;
		// The first state added becomes Current_State, but its component stays disabled until
		// something enters it.
		if (m_StateMap.Count == 1)
			Current_State = _state;
	}

	public void RegistEvent( State _state, Event _event, State _targetstate )
	{
		if (!m_FiniteStateMap.ContainsKey (_state)) {
			m_FiniteStateMap.Add (_state, new Dictionary<Event, State> ());
		}

		// A second registration of the same event for a state is ignored, so the first target
		// wins.
		if (m_FiniteStateMap [_state].ContainsKey (_event)) {
			return;
		}

		m_FiniteStateMap [_state].Add (_event, _targetstate);
	}

	public bool ChangeState(Event _event, bool isForce = false, System.Action action = null )
	{
		try{
			// A state with no registered events throws KeyNotFoundException here, which is logged
			// and returns false.
			if(m_FiniteStateMap[Current_State].ContainsKey(_event))
			{
				SetState (m_FiniteStateMap [Current_State] [_event], isForce, action);
				return true;
			}
		}catch(System.Exception e)
		{
			Debug.Log(string.Format("Change Error Currnet : {0}, Event : {1}\n Error : {2}",Current_State,_event,e));
			return false;
		}

		return false;
	}

	void SetState(State _NextState, bool isForce = false ,System.Action action = null)
	{
		// Unless forced, moving to the same state does nothing; with isForce the state exits and
		// re-enters itself.
		if (!isForce) {
			if (Current_State.Equals (_NextState))
				return;
		}
		// State keys change only inside the OnExit callback, so an override that never invokes it
		// leaves the machine where it was.
		m_StateMap[Current_State].OnExit(() =>{
			Before_State = Current_State;
			Current_State = _NextState;
			m_StateMap[Current_State].OnEnter (action);
		});
	}

	public bool ChangeBeforeState(System.Action action = null)
	{
		try{
			// Before_State becomes the state just left, so after moving from A to B, two calls go
			// to A and then back to B.
			SetState (Before_State, false, action);
			return true;
		}catch(System.Exception e)
		{
			Debug.Log(string.Format("Before State Change Error : {0}",e));
			return false;
		}
	}


	public bool CommnadState( Event _event )
	{

		try{
			// The state may translate the event before lookup; a logged failure returns false.
			return ChangeState (m_StateMap[Current_State].Command (_event));
		}catch(System.Exception e)
		{
			Debug.Log(string.Format("Change Error Currnet : {0}, Event : {1}\n Error : {2}",Current_State,_event,e));
		}
		return false;
	}

}
