using UnityEngine;

public class PlatformGOSwitch : MonoBehaviour
{
	public bool web = true;
	public bool android = true;
	public bool iOS = true;
	public bool def = true;
	
	void Awake()
	{
		
		gameObject.SetActive(android);
	}
}
