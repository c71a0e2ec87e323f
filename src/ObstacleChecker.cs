/*
 * Trigger sensor on a moving helper projectile: raises ObstacleFoundEvent when the first collider of
 * obstacleLayers enters, and ObstacleLostEvent when the last one has left.
 */
using UnityEngine;

public class ObstacleChecker : MonoBehaviour
{
	public delegate void ObstacleDelegate();
	public event ObstacleDelegate ObstacleFoundEvent;
	public event ObstacleDelegate ObstacleLostEvent;

	public LayerMask obstacleLayers;

	int _obstacles;

	void OnTriggerEnter2D(Collider2D inputCollider)
	{
		if ((1 << inputCollider.gameObject.layer & obstacleLayers) == 0)
			return;

		_obstacles++;
		if (_obstacles == 1 && ObstacleFoundEvent != null)
			ObstacleFoundEvent();
	}

	void OnTriggerExit2D(Collider2D inputCollider)
	{
		if ((1 << inputCollider.gameObject.layer & obstacleLayers) == 0 || _obstacles == 0)
			return;

		_obstacles--;
		if (_obstacles == 0 && ObstacleLostEvent != null)
			ObstacleLostEvent();
	}

	void OnDisable()
	{
		_obstacles = 0;
	}
}
