/*
 * A projectile that never damages or breaks on contact. Init hooks its ObstacleChecker so that a
 * found obstacle stops it and a lost obstacle resumes it. Dispose unhooks both handlers and leaves
 * it stopped.
 */
using UnityEngine;


public class SafeProjectileBehaviour : ProjectileBehaviour
{
	protected ObstacleChecker _obstacleChecker;

	public override void Init()
	{
		base.Init ();
		_obstacleChecker = GetComponent<ObstacleChecker>();
		_obstacleChecker.ObstacleFoundEvent += Stop;
		_obstacleChecker.ObstacleLostEvent += Resume;
	}
	
	protected override void DoHit (Collider2D inputCollider)
	{
	}
		
	public void Stop()
	{
		_acceleration = 0;
	}
	
	public void Resume()
	{
		_acceleration = 1;
	}
	
	public override void Dispose()
	{
		base.Dispose();
		_acceleration = 0;
		_obstacleChecker.ObstacleFoundEvent -= Stop;
		_obstacleChecker.ObstacleLostEvent -= Resume;
	}
}
