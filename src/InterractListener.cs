/*
 * Forwards each press and release on this object to ProcessInterraction, with true for a press.
 */
using UnityEngine;

public class InterractListener : MonoBehaviour 
{

	public KeyboardController inputManager;
	
	void Start () 
	{	
	}
	
	void Update () 
	{
	
	}

	void OnPress (bool isPressed) 
	{
		inputManager.ProcessInterraction(isPressed);
	}
}
