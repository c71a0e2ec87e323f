using UnityEngine;

public class TriggeredTrapManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
