/*
 * Copies a donor transform's world position onto this object every frame while a donor is
 * assigned.
 */
using UnityEngine;

public class TransformFollower : MonoBehaviour {
	public Transform positionDonor;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(positionDonor)
		{
			transform.position = positionDonor.position;
		}
	}
}
