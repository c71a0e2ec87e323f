/*
 * Runs the player along the ground at a constant speed taken from the player and re-read on
 * power-ups. UpdateState ticks two timers, plays running and slope-skating animation, eases the
 * avatar toward the ground and aims the arm at anchors ahead. Losing ground for the fall timeout
 * switches to FreeFallState, an interact press to PushOffState, landing on a moving block to
 * IdleState, and death or dropping below the screen to DeathState. Each switch calls Dispose first
 * so the timers, events and skill subscription are released before the next state is built.
 */
using UnityEngine;
using PlayerLogic;
using DataTransfer;

public class FreeRunState : ActionState {
	
	private CustomPlatformerBody _cpb;
	

	private Timer _footStepTimer;

	private Collider2D _currentCollider;
	private Timer _fallTimer;
	/// <summary>
	/// How long the player may be ungrounded before a fall starts, in the units the Timer counts.
	/// </summary>
	private float _fallTimeOut = 0.1f;
	
	// for arm
	private float _maxRopeExtends = 2.8f;
	private float _minRopeExtends = 1f;
	private float _armRange = 2.8f;
	private float _armMinRange = 2.8f;

	private float _runSpeed = 2.0f;

	private bool aimed;

	public FreeRunState(Player player) :base(player) {
		_player = player;
		_playerTransform = player.transform;
		_pb = _playerTransform.GetComponent<CustomPlatformerBody>();
		_cpb = _pb;

		_runSpeed = player.runSpeed;
		
		_maxRopeExtends = _player.ropeExtends;
		_armRange = _player.armRange;
		// The arm band starts where the rope band ends, so the arm scan matches anchors between
		// ropeExtends and armRange, beyond rope reach.
		_armMinRange = _maxRopeExtends; 
		_minRopeExtends = _player.minRopeLength;

		// OnGrounded(false) arms this timer and OnGrounded(true) cancels it. A fall starts only if
		// it runs out, so a brief 0.1 gap over a seam keeps the run going.
		_fallTimer = new Timer();
		_fallTimer.SetTimeLimit = _fallTimeOut;
		_fallTimer.onTimeUp += StartFall;

		_footStepTimer = new Timer();
		_footStepTimer.SetTimeLimit = 0.2f;
		_footStepTimer.onTimeUp += MakeStep;
		_footStepTimer.StartTimer();

		_animationManager = player.AnimationManager;
		_animationManager.Landing();

		_skillsManager = _player.skillsManager;
		_skillsManager.EnableSkill<MovingBlockGetTouch>();
		_skillsManager.SubscribeToTriggerBegin<MovingBlockGetTouch>(OnMovingBlockLand);
		
		_pb.GroundedEvents += OnGrounded;
		player.gameObject.GetComponent<DamageListener>().DurabilityEmptyEvent += OnDeath;
		player.PowerUpEvent += UpdateParameters;
		_pb.SetConstantSpeed(_runSpeed);

		DataRouter.SubscribeTo(DataType.PlayerInterract, OnInterract);

		Initialize();
		_state = this;
	}

	/// <summary>
	/// Restarts its own timer, so with ticks from UpdateState a run sound plays about every 0.2.
	/// </summary>
	private void MakeStep() {
		_player.sound.PlayRandom<LegsSounds>(PlaylistType.Run);
		_footStepTimer.Reset();
		_footStepTimer.SetTimeLimit = 0.2f;
		_footStepTimer.StartTimer();
	}
	
	/// <summary>
	/// Disposes before notifying the block. The new IdleState is initialized here, and parenting
	/// the player to the block makes the block carry it.
	/// </summary>
	private void OnMovingBlockLand(Collider2D trigger) {
		Dispose();

		trigger.GetComponent<TurtleCollapsingBehaviour>().PassengerLanded();

		_state = new IdleState(_player, _animationManager);
		_state.Initialize();

		_playerTransform.parent = trigger.transform;
	}

	private void OnGrounded(bool status) {
		if(status) {
			_fallTimer.Reset();
		} else {
			_fallTimer.StartTimer();
		}
	}

	private void LeaveSurface(Collider2D collision) {
		if(_currentCollider == collision) {
			_currentCollider = null;
			_fallTimer.StartTimer();
		}
	}

	private void StartFall() {
		Dispose();
		_state = new FreeFallState(_playerTransform);
	}

	private void UpdateParameters() {
		_runSpeed = _player.runSpeed;
		_pb.SetConstantSpeed(_runSpeed);
	}

	public override void Initialize() {
		base.Initialize(_player);
	}

	private void OnInterract() {
		if(DataRouter.GetData<bool>(DataType.PlayerInterract)){
			Dispose();
			_state = new PushOffState(_player);
		}
	}

	private void OnDeath() {
		Dispose();
		_state = new DeathState(_playerTransform);
	}

	public override PlayerState UpdateState(Player player) {
		base.UpdateState(player);
		if(_state == this) {
			// A screen-space y below 0 means the player has dropped below the bottom edge of the
			// view.
			if(Camera.main.WorldToScreenPoint(_playerTransform.position).y < 0.0f) {
				OnDeath();
			}
			_fallTimer.TryTick();
			_footStepTimer.TryTick();
			_animationManager.Run(1.0f, 1.0f);
			UpdateSkate();
			UpdateArm();
		}

		return _state;
	}

	/// <summary>
	/// Tilts the avatar only while descending a slope; otherwise the target rotation is upright.
	/// Rotation and position ease with factor deltaTime*10, so a 16 ms frame gives 0.16 and closes
	/// 16 percent of the remaining gap.
	/// </summary>
	private void UpdateSkate() {
		_animationManager.Skate(false);
		Quaternion targetRotation = Quaternion.Euler(_player.avatar.transform.rotation.eulerAngles.x, _player.avatar.transform.rotation.eulerAngles.y, 0.0f);
		float collisionAngle = -_cpb.GetCollisionInfo().slopeAngle;
		if(_cpb.GetCollisionInfo().slopeAngle > 0) {
			if(_cpb.GetCollisionInfo().descendingSlope) {
				_animationManager.Skate(true);
				_animationManager.Run(TimeManager.TimeScale(TimeChannelType.Player), 1.0f);
				targetRotation = Quaternion.Euler(_player.avatar.transform.rotation.eulerAngles.x, _player.avatar.transform.rotation.eulerAngles.y, collisionAngle);
			}
		}

		_player.avatar.transform.rotation = Quaternion.Lerp(_player.avatar.transform.rotation, targetRotation,  Time.deltaTime * 10);

		RaycastHit2D hit;
		Vector2 originalVector = _playerTransform.up * -1.0f;
		// Rotates the down vector by collisionAngle with the 2D rotation matrix. On a 30 degree
		// slope collisionAngle is -30, which turns the ray to follow the surface. A hit within
		// 0.25 pulls the avatar toward the hit point; otherwise it eases back to its place point.
		Vector2 angleVector = new Vector2(originalVector.x * Mathf.Cos(collisionAngle * Mathf.Deg2Rad) - originalVector.y * Mathf.Sin(collisionAngle * Mathf.Deg2Rad), originalVector.x * Mathf.Sin(collisionAngle * Mathf.Deg2Rad) + originalVector.y * Mathf.Cos(collisionAngle * Mathf.Deg2Rad));
		hit = Physics2D.Raycast(_playerTransform.position, angleVector, 0.25f, _player.obstacleLayers.value);
		if(hit.collider != null) {
			_player.avatar.transform.position = Vector3.Lerp(_player.avatar.transform.position, hit.point, Time.deltaTime * 10);
		} else {
			_player.avatar.transform.position = Vector3.Lerp(_player.avatar.transform.position, _player.avatarPlacePoint.transform.position, Time.deltaTime * 10);
		}
	}

	/// <summary>
	/// Uses the same band order as in flight but draws no aim line. The arm band only equips the
	/// gun, and the rope band rotates the arm and aims. Any other case returns the arm to Follow,
	/// and the gun is unaimed only when the negative-range scan finds nothing.
	/// </summary>
	private void UpdateArm() {
		Collider2D obstacle;
		Collider2D hook;
		Collider2D noHook;

		if((obstacle = ScanAreaForAnchorCollider(_armRange, _armMinRange)) != null) {
			_animationManager.leftArm.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
			_animationManager.EquipGun();
		} else if ((hook = ScanAreaForAnchorCollider(_maxRopeExtends, _minRopeExtends)) != null) {
			Vector2 vectorToHook = (hook.transform.position - _animationManager.leftArm.position).normalized;
			Vector2 pointOnCh = new Vector2(hook.transform.position.x, hook.transform.position.y - 1);
			Vector2 chToHook = (new Vector2(hook.transform.position.x, hook.transform.position.y) - pointOnCh).normalized;
			float angle = Vector2.Angle(vectorToHook, chToHook);
			_animationManager.leftArm.rotation = Quaternion.Euler(_animationManager.leftArm.rotation.eulerAngles.x, _animationManager.leftArm.rotation.eulerAngles.y, 90 - angle);
			_animationManager.AimGun();
			aimed = true;
		} else if ((noHook = ScanAreaForAnchorCollider(-4.0f, -0.5f)) == null) {
			
			aimed = false;
			_animationManager.UnaimGun();
			_animationManager.UnequipGun();
			_animationManager.leftArm.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
		} else {
			aimed = false;
			_animationManager.UnequipGun();
			_animationManager.leftArm.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
		}
	}

	/// <summary>
	/// Sorts nearest-first by squared distance, then returns the first anchor to the right at least
	/// areaMinRange away. No obstacle cast is made.
	/// </summary>
	private Collider2D ScanAreaForAnchorCollider(float areaMaxRange, float areaMinRange) {
		Collider2D[] hookArray = Physics2D.OverlapCircleAll(_playerTransform.position, areaMaxRange, 1 << LayerMask.NameToLayer(PhysicalLayers.ANCHOR));
		
		for(int i = 0; i < hookArray.Length; i++) {
			for(int j = 0; j < hookArray.Length - i - 1; j++) {
				if((hookArray[j].transform.position - _playerTransform.position).sqrMagnitude > (hookArray[j + 1].transform.position - _playerTransform.position).sqrMagnitude) {
					Collider2D tempCollider = hookArray[j];
					hookArray[j] = hookArray[j + 1];
					hookArray[j + 1] = tempCollider;
				}
			}
		}

		for(int i = 0; i < hookArray.Length; i++) {
			Collider2D possibleHook = hookArray[i];
			if(possibleHook.transform.position.x > _playerTransform.position.x && Vector2.Distance(_playerTransform.position, possibleHook.transform.position) >= areaMinRange) {
				return possibleHook;
			}
		}

		return null;
	}

	public override void SwitchState() {
		base.SwitchState();
	}

	/// <summary>
	/// Unsubscribes everything the constructor attached and levels the avatar's z rotation. The gun
	/// is unaimed only when aimed is false, so an aimed gun is left as is.
	/// </summary>
	protected override void Dispose() {
		base.Dispose();
		_fallTimer.Reset();
		_fallTimer.onTimeUp -= StartFall;
		_footStepTimer.Reset();
		_footStepTimer.onTimeUp -= MakeStep;

		DataRouter.UnsubscribeFrom(DataType.PlayerInterract, OnInterract);

		_player.gameObject.GetComponent<DamageListener>().DurabilityEmptyEvent -= OnDeath;
		_player.PowerUpEvent -= UpdateParameters;
		_pb.GroundedEvents -= OnGrounded;
		_animationManager.PrepareShoot(false);
		_animationManager.Skate(false);

		_skillsManager.DisableSkill<MovingBlockGetTouch>();
		_skillsManager.UnsubscribeFromTriggerBegin<MovingBlockGetTouch>(OnMovingBlockLand);
		_player.avatar.transform.rotation = Quaternion.Euler(_player.avatar.transform.rotation.eulerAngles.x, _player.avatar.transform.rotation.eulerAngles.y, 0.0f);
		if(!aimed) {
			_animationManager.UnaimGun();
			_animationManager.UnequipGun();
		}
	}
}
