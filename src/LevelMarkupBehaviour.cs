/*
 * Holds inspector references to a level's start and end points.
 */
using UnityEngine;

public class LevelMarkupBehaviour : MonoBehaviour {
	public Transform startPoint;
	public Transform endPoint;

	void Start () {
	
	}

	void Update () {
	
	}
}
