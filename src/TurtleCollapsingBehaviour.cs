/*
 * Turtle platform that collapses after a passenger lands. Init points the animation, the body
 * scale and an optional ProjectileBehaviour in direction, and Update ticks the inherited
 * destruction timer and feeds the projectile's acceleration to the animation. Dispose plays
 * turtle.Drawn and turns the collider into a trigger, and Restore reruns Init and makes the
 * collider solid again.
 */
using UnityEngine;

public class TurtleCollapsingBehaviour : CollapsingBehavior {

	#region General

	public DirectionSign direction;

	public TurtleAnimationManager turtle;
	public Transform scaleContainer;

	private Vector3 _defaultScale;
	private ProjectileBehaviour _projectileBehaviour;

	#endregion

	#region LifeCycle
	
	protected override void Init () {
		base.Init();

		turtle.headDirection = direction;
		turtle.InitHashIds();

		turtle.Idle();
		
		_projectileBehaviour = GetComponent<ProjectileBehaviour>();
		
		if(_projectileBehaviour) _projectileBehaviour.Init();
		
		//Scale turtle's body
		if (_defaultScale == Vector3.zero) {
			_defaultScale = scaleContainer.transform.localScale;
		}

		if (direction == DirectionSign.Negative) {
			scaleContainer.transform.localScale = new Vector3(
				-_defaultScale.x, 
				scaleContainer.transform.localScale.y, 
				scaleContainer.transform.localScale.z
				);

			if(_projectileBehaviour) _projectileBehaviour.SetDirection(Vector2.left);
		}else{
			scaleContainer.transform.localScale = new Vector3(
				_defaultScale.x, 
				scaleContainer.transform.localScale.y, 
				scaleContainer.transform.localScale.z
				);

			if(_projectileBehaviour) _projectileBehaviour.SetDirection(Vector2.right);
		}
	}

	void Update () {
		_destructionTimer.TryTick();
		
		if(_projectileBehaviour) turtle.SetMoveVelocity(_projectileBehaviour.GetAcceleration());

	}

	protected override void Dispose(){
		turtle.Drawn();
		
		if(_projectileBehaviour) _projectileBehaviour.Dispose();

		GetComponent<Collider2D>().isTrigger = true;

		_destructionTimer.Reset();
		// Removing the handler stops this Dispose from running on a later time-up.
		_destructionTimer.onTimeUp -= Dispose;
	}
	
	public override void Restore()
	{
		Init();
		
		GetComponent<Collider2D>().isTrigger = false;
	}

	#endregion

	public void PassengerLanded(){
		//Using this method twice will not push timer's time back

		if(!_destructionTimer.isTicking) {
        	StartCollapseCountdown();
			
			if(_projectileBehaviour) _projectileBehaviour.Release();
 		}
	}
	
	public Transform SetTarget{
		set {
			turtle.target = value ;
		}
	}
}
