/*
 * Pressing C toggles movement; while it is on, the object eases toward a point one direction step
 * ahead every frame.
 */
using UnityEngine;

public class TransformMover : MonoBehaviour {

	public Vector2 direction = Vector2.right;
	public float speed = 5f;
	public bool canMove = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.C))
		{
			canMove = !canMove;
		}

		if(canMove)
		{
			// Example: speed 5 at 0.02 s per frame gives t 0.1, so the object moves 0.1 units; the
			// Vector2 result sets z to 0.
			transform.position = Vector2.Lerp(transform.position, transform.position + (Vector3)direction, speed * Time.deltaTime);
		}
	}
}
