/*
 * Radio-style group of toggle buttons. Start subscribes to each button's ToggleEvent; any toggle
 * turns the sender on, the others off, records it as the toggled button and then calls
 * UpdateGroupHook. OnToggleEvent is raised only through OnToggle.
 */
using UnityEngine;

public class ToggleGroup: MonoBehaviour 
{
	public ToggleButton[] group;
	protected ToggleButton _toggledButton;

	public delegate void ToggleDelegate();
	public event ToggleDelegate OnToggleEvent;

	// Use this for initialization
	void Start () 
	{
		foreach(var element in group)
		{
			element.ToggleEvent += UpdateGroup;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void UpdateGroup(object sender)
	{
		Debug.Log(sender);

		foreach(var element in group)
		{
			// Buttons are matched to the sender by reference.
			if(sender != element)
			{
				element.Toggle(false);
			}
			else
			{
				element.Toggle(true);
				_toggledButton = element;
			}
		}

		UpdateGroupHook();
	}

	protected virtual void UpdateGroupHook()
	{
		
	}

	protected virtual void OnToggle()
	{
		if(OnToggleEvent != null)
		{
			OnToggleEvent();
		}
	}

	public virtual void ToggleButton<T>(T argument) { }
}
