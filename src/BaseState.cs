/*
 * Abstract level-state base: Initialize logs the state, SwitchState calls Dispose, and subclasses
 * supply the next state through UpdateState.
 */
using UnityEngine;

public abstract class BaseState
{
	public virtual void Initialize()
	{
		Debug.Log ("Level state:"+this + " initiated!");
	}

	public virtual void SwitchState()
	{
		Dispose();
	}

	public abstract BaseState UpdateState();

	public abstract void Dispose();
}
