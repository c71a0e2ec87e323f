/*
 * Keeps a serializable on/off flag and mirrors it onto two optional objects: Toggle stores the
 * state and shows one visual while hiding the other, and listeners are notified only through
 * OnToggleSwitch.
 */
using UnityEngine;

[System.Serializable]
public class ToggleObject
{
	public ToggleUIObjects screenType;
	public bool toggled;
	public GameObject stateOn;
	public GameObject stateOff;
	
	public delegate void EventHandler(object sender);
	public event EventHandler ToggleEvent;
	
	private void UpdateState()
	{
		if(toggled)
		{
			if(stateOn)
				stateOn.SetActive(true);
			if(stateOff)
				stateOff.SetActive(false);
		}
		else
		{
			if(stateOn)
				stateOn.SetActive(false);
			if(stateOff)
				stateOff.SetActive(true);
		}
	}

	public void Toggle(bool state)
	{
		toggled = state;
		UpdateState();
	}
	
	protected virtual void OnToggleSwitch()
	{
		if(ToggleEvent != null) ToggleEvent(this);
	}
}
