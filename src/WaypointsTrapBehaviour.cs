/*
 * Moves the trap through an ordered list of waypoints, starting at the first and heading for the
 * second. After each arrival within arrivalRadius, a new target is picked.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaypointsTrapBehaviour : PathwaysTrapBehaviour
{
	#region Public Members
	public List<Transform>				wayPoints;
	public float 						arrivalRadius						= 0.2f;
	#endregion 

	#region Private Members
	private Transform					_targetWaypoint;
	private Transform					_previousWaypoint;
	#endregion 

	#region Unity Methods

	private void Start()
	{

	}
	#endregion 

	#region Public Methods

	public override void Init()
	{
		base.Init();
		_previousWaypoint = wayPoints[0];
		_targetWaypoint = wayPoints[1];
		trapObject.transform.position = _previousWaypoint.transform.position;
	}

	protected override void Move()
	{
		if(wayPoints.Count < 0)
		{
			return;
		}
		if(Mathf.Pow(trapObject.transform.position.x - _targetWaypoint.transform.position.x, 2) + Mathf.Pow(trapObject.transform.position.y - _targetWaypoint.transform.position.y, 2) <= Mathf.Pow(arrivalRadius, 2))
		{
			// Moving forward, the target advances up the list and repeats the last index at the
			// end; the next arrival then turns back. Moving backward, index 0 turns it forward to
			// index 1. With four points, the targets run 1, 2, 3, 3, 2, 1, 0, 1 and so on.
			if(wayPoints.IndexOf(_targetWaypoint) > wayPoints.IndexOf(_previousWaypoint))
			{
				_previousWaypoint = _targetWaypoint;
				_targetWaypoint = wayPoints.IndexOf(_targetWaypoint) + 1 < wayPoints.Count ? wayPoints[wayPoints.IndexOf(_targetWaypoint) + 1] : wayPoints[wayPoints.Count - 1];
			}
			else 
			{
				_previousWaypoint = _targetWaypoint;
				_targetWaypoint = (wayPoints.IndexOf(_targetWaypoint) - 1) != -1 ? wayPoints[(wayPoints.IndexOf(_targetWaypoint) - 1)] : wayPoints[(wayPoints.IndexOf(_targetWaypoint) + 1)];
			}
		}
		trapObject.transform.position = Vector3.Lerp(trapObject.transform.position, _targetWaypoint.transform.position, TimeManager.DeltaTime(TimeChannelType.Trap) * speed);
	}
	#endregion 
}
