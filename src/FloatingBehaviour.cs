using UnityEngine;

public class FloatingBehaviour : MonoBehaviour
{
    public Vector2 offset;
    public float floatingSpeed;
    protected Vector3 _startPosition;

	// Use this for initialization
	void Start ()
	{
        _startPosition = transform.position;
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        float newYPos = _startPosition.y + Mathf.Sin(Time.time * floatingSpeed)*offset.y;
        transform.position = new Vector3(transform.position.x, newYPos, transform.position.z);
	}
}
