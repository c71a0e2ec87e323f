/*
 * Two-state button. Update shows stateOn or stateOff to match toggled on every frame, and a click
 * flips toggled and raises ToggleEvent.
 */
using UnityEngine;

public class ToggleButton : MonoBehaviour {
    public delegate void EventHandler(object sender);

    [SerializeField]
    public bool toggled = false;

	public GameObject stateOn;
	public GameObject stateOff;

    public event EventHandler ToggleEvent;

	void Start () {
	
	}
	
	void Update () {

        if(toggled){
		    if(stateOn) stateOn.SetActive(true);
		    if(stateOff) stateOff.SetActive(false);
        }else{
		    if(stateOn) stateOn.SetActive(false);
		    if(stateOff) stateOff.SetActive(true);
        }
	}
	
	void OnClick () {
        toggled = !toggled;
        OnToggleSwitch();
	}

    protected virtual void OnToggleSwitch()
    {
        if(ToggleEvent != null)
        {
            ToggleEvent(this);
        }
    }

    /// <summary>
    /// Sets the state without raising ToggleEvent; the visuals follow on the next Update.
    /// </summary>
    public void Toggle(bool state){
        toggled = state;
    }
}
