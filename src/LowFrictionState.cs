/*
 * Drives the player while on slide-layer surfaces. Collision callbacks registered through the
 * skills manager time the exit: leaving a slide collider starts a 0.5 s timer, and touching one
 * again calls ResetToBegin on it. When the timer expires, SlideEnd unsubscribes and sets _state to
 * a FreeFallState, which UpdateState then returns. Each frame it also casts downward, measures the
 * surface angle and logs a value derived from it.
 */
using UnityEngine;

public class LowFrictionState : PlayerState
{
	Timer _slideExitTimer;

		private float _runSpeed;

		private SkillsManager _skillsManager;

		public LowFrictionState(Player player)
		{
			_player = player;
			_runSpeed = _player.runSpeed;
			_playerTransform = _player.transform;
			_slideExitTimer = new Timer();
			_slideExitTimer.SetTimeLimit = 0.5f;
			_slideExitTimer.onTimeUp += SlideEnd;
			_skillsManager = player.skillsManager;			
			_skillsManager.SubscribeToCollisionBegin<BlockGetTouch>(SlideTryReturn);
			_skillsManager.SubscribeToCollisionEnd<BlockGetTouch>(SlideTryExit);
		}

	public override void Initialize()
	{
		base.Initialize();
	}

	public override void SwitchState()
	{
		base.SwitchState();
	}
	
	public override PlayerState UpdateState(Player player)
	{
        if (_state == this)
        {
            _slideExitTimer.TryTick();
			// Casts a segment from the player one unit along its local down, since transform.up is
			// unit length; if several slide hits are found, the last one sets alpha.
			RaycastHit2D[] hits = Physics2D.LinecastAll(_playerTransform.position, _playerTransform.position - _playerTransform.up);
			float alpha = 0.0f; 
			for (int i = 0; i < hits.Length; i++)
			{
				RaycastHit2D hit = hits[i];
				if (hit.collider.gameObject.layer == LayerMask.NameToLayer(PhysicalLayers.SLIDE))
				{
					Vector3 originalLine = ( hit.point - new Vector2(_playerTransform.position.x , _playerTransform.position.y));
					Vector3 deflectedLine = Vector3.Reflect(originalLine ,hit.normal);
					Debug.DrawLine( _playerTransform.position, hit.point, Color.red);
                    Debug.DrawRay(hit.point, deflectedLine, Color.green);
					Vector3 errorLine = ( new Vector2(_playerTransform.position.x , _playerTransform.position.y) - hit.point);
					// For a flat surface with its normal straight up and the player directly
					// above, the reflected line and the hit-to-player line both point up, so alpha
					// is 0.
					alpha = Vector3.Angle(errorLine,deflectedLine);					
				}
			}
				float slope = Mathf.Tan(alpha * Mathf.Deg2Rad);
				// Since tan times cos equals sin, this is 2 × gravity.y × sin(alpha): 0 on flat
				// ground, and exactly gravity.y at 30°.
				float gravity = Physics2D.gravity.y * (Mathf.Sin(alpha * Mathf.Deg2Rad) + slope * Mathf.Cos(alpha * Mathf.Deg2Rad));

				float s = Mathf.Sqrt(Time.deltaTime * _runSpeed)/2 * gravity;
                
				Debug.Log("Sx = "+s);
        }
        return _state;
	}
	
	void SlideTryReturn(Collision2D collision)
	{
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer(PhysicalLayers.SLIDE))
        {
            _slideExitTimer.ResetToBegin();
        }
	}

	void SlideTryExit(Collision2D collision)
	{
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer(PhysicalLayers.SLIDE))
        {
            // Restarting from the beginning makes the full 0.5 s count from the latest exit.
            _slideExitTimer.ResetToBegin();
            _slideExitTimer.StartTimer();
        }
		
	}

	void SlideEnd()
	{
		Dispose();
		_state = new FreeFallState(_playerTransform);
	}

	protected override void Dispose()
	{
        _skillsManager.UnsubscribeToCollisionBegin<BlockGetTouch>(SlideTryReturn);
        _skillsManager.UnsubscribeToCollisionEnd<BlockGetTouch>(SlideTryExit);
		_slideExitTimer.Reset();
	}
}
