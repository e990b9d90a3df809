/*
 * Base component for one state of a state machine: entering enables the component and exiting
 * disables it, and each then runs an optional callback.
 */
using UnityEngine;

public class BaseState<T> : BaseMonoBehaviour {

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	public virtual void OnExit(System.Action action)
	{
		this.enabled = false;
		if (action != null)
			action ();
	}

	public virtual T Command(T command)
	{
		return command;
	}

	public virtual void OnEnter(System.Action action)
	{
		this.enabled = true;
		if (action != null)
			action ();
	}

	protected virtual void Update()
	{

	}
}
