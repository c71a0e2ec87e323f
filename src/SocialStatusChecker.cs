/*
 * Shows holdedObject only while Facebook reports no logged-in user. It checks on enable and every
 * frame the object is hidden.
 */
using UnityEngine;
using DataTransfer;

public class SocialStatusChecker : MonoBehaviour
{

    public GameObject holdedObject;
    // Use this for initialization
    void OnEnable()
    {        
        CheckLogIn();
    }

    // Update is called once per frame
    void Update()
    {        
        if(!holdedObject.activeSelf)
            CheckLogIn();
    }

    void CheckLogIn()
    {
        holdedObject.SetActive(!Facebook.Unity.FB.IsLoggedIn);
    }

}
