using UnityEngine;
using Facebook.Unity;

public class LogInChecker : MonoBehaviour 
{
	public GameObject holdedObject;
	// Use this for initialization

	void OnEnable()
	{
		CheckLogIn();
	}

	// Update is called once per frame
	void Update () 
	{	
		if(!holdedObject.activeSelf)
		{
			CheckLogIn();
		}
	}

	private void CheckLogIn()
	{
		holdedObject.SetActive(FB.IsLoggedIn);
	}	
}
