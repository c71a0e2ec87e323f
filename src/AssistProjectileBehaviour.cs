/*
 * A projectile that never damages or breaks on contact and starts with zero acceleration, so it
 * stays still until the ObstacleChecker reports a lost obstacle. Release hooks the checker so a
 * found obstacle stops it and a lost one resumes it; Dispose unhooks both handlers.
 */
using UnityEngine;

public class AssistProjectileBehaviour : ProjectileBehaviour
{
	ObstacleChecker _obstacleChecker;
	
	public override void Init()
	{ 
		base.Init (); 
		_obstacleChecker = GetComponent<ObstacleChecker>();
		_acceleration = 0;
	}
	
	public override void Release()
	{
		base.Release ();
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
		_obstacleChecker.ObstacleFoundEvent -= Stop;
		_obstacleChecker.ObstacleLostEvent -= Resume;
	}
}
