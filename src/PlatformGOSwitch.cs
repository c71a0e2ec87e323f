using UnityEngine;

public class PlatformGOSwitch : MonoBehaviour
{
	public bool web = true;
	public bool android = true;
	public bool iOS = true;
	public bool def = true;
	
	void Awake()
	{
#if UNITY_WEBGL || UNITY_WEBPLAYER
		gameObject.SetActive(web);
#elif UNITY_IOS
		gameObject.SetActive(iOS);
#elif UNITY_ANDROID
		gameObject.SetActive(android);
#else
		gameObject.SetActive(def);
#endif
	}
}
