/*
 * Relays confirm and decline actions as events that carry the pop-up itself; each is raised only
 * when a handler is attached.
 */
using UnityEngine;

public class ConfirmationPopUp : MonoBehaviour 
{

	public delegate void ConfirmationDelegate(ConfirmationPopUp sender);

	public event ConfirmationDelegate ConfirmEvent;
	public event ConfirmationDelegate DeclineEvent;

	public void SendConfirmEvent()
	{
		if(ConfirmEvent != null)
		{
			ConfirmEvent(this);
		}
	}

	public void SendDeclineEvent()
	{
		if(DeclineEvent != null)
		{
			DeclineEvent(this);
		}
	}
}
