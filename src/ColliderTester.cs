/*
 * Logs a message whenever a 2D trigger collider enters this object; Start and Update are empty.
 */
using UnityEngine;

public class ColliderTester : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D trigger)
	{
		Debug.Log("ColliderTester > Collider entered");
	}
}
