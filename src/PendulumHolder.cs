/*
 * Moves this object along a HarmonicPendulumTest swing: holding the left mouse button rebuilds the
 * pendulum from the current position each frame, and Update then applies its Move result.
 */
using UnityEngine;

public class PendulumHolder : MonoBehaviour
{
	private HarmonicPendulumTest _pendulum;
	public float speed = 3;
    public float recalculationSpeed = 1;
	public float limitAngle;

	void Start () 
	{	
	}
	
	void Update () 
	{
		if(Input.GetMouseButton(0))
		{
			InitPendulum();
		}

		if(_pendulum != null)
		{
			transform.position = _pendulum.Move(Time.deltaTime);
        }
	}

	void InitPendulum()
	{
		_pendulum = new HarmonicPendulumTest(limitAngle);
		_pendulum.SetPivotPosition(Vector2.zero);
		_pendulum.SetPendulumPosition(transform.position);
		_pendulum.speed = speed;
        _pendulum.recalculationSpeed = recalculationSpeed;
        // Called last, after the pivot at the world origin, the start position and both speeds are
        // set.
        _pendulum.CalculateInputValues();
    }
}
