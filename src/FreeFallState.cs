/*
 * Drives the player while airborne: each frame it refreshes the in-air animation, then aims the
 * left arm and a dotted aim line at the nearest anchor to the right. It also listens for the
 * events that end the fall. Landing, death or leaving the camera view, and an interact press with
 * a clear anchor in rope range each call Dispose and then replace _state with the next state,
 * which UpdateState hands back to the caller. Dispose runs before the swap so this state's
 * handlers are detached before the next state subscribes to the same sources.
 */
using UnityEngine;
using PlayerLogic;
using DataTransfer;

public class FreeFallState : ActionState, IDataObserver {
	private LineRendererDottedLine _aimLine;
	
	/// <summary>
	/// The constructor overwrites both rope bounds from the player. The two arm bounds stay 2.8, so
	/// the arm scan only matches anchors whose position is at least 2.8 away but whose collider
	/// reaches into the 2.8 circle.
	/// </summary>
	private float _maxRopeExtends = 2.8f;
	private float _minRopeExtends = 1f;
	private float _armRange = 2.8f;
	private float _armMinRange = 2.8f;

	/// <summary>
	/// Set when the arm aims at a rope-range hook; Dispose unaims and unequips the gun only while
	/// this is true.
	/// </summary>
	private bool aimed;
	/// <summary>
	/// Every grounding, damage, camera and router subscription made here is removed in Dispose.
	/// _state is set to this last, so UpdateState keeps returning this state until an event
	/// replaces it.
	/// </summary>
	public FreeFallState(Transform playerTransform) :base(playerTransform.GetComponent<Player>()) {
		_playerTransform = playerTransform;
		_player = _playerTransform.GetComponent<Player>();
		_pb = playerTransform.GetComponent<CustomPlatformerBody>();
		_pb.GroundedEvents += OnGrounded;
		_minRopeExtends = _player.minRopeLength;
		_maxRopeExtends = _player.ropeExtends;
		_animationManager = _playerTransform.GetComponent<AvatarAnimationManager>();
		_animationManager.InAir(_pb.GetDirection.y);
		UpdateArm();
		playerTransform.GetComponent<DamageListener>().DurabilityEmptyEvent += OnDeath;
		Camera.main.GetComponent<CameraBehaviour>().OutOfViewEvent += OnDeath;
		DataRouter.SubscribeTo(DataType.PlayerInterract, OnInterract);
		DataRouter.SubscribeTo(DataType.ChargedInterract, JumpEnd);

		Initialize();
		_state = this;
	}
	
	private void OnLeaveMovingBlock(Collider2D trigger) {

	}
	
	private void OnMovingBlockLand(Collider2D trigger) {
		Dispose();
		_state = new PrestartState(_player, _animationManager);
		_state.Initialize();
		_playerTransform.parent = trigger.transform;
	}

	/// <summary>
	/// Only a true status ends the fall; a false report while in the air changes nothing.
	/// </summary>
	private void OnGrounded(bool status) {
		if(status) {
			_player.sound.Play<LegsSounds>(PlaylistType.Landing);
			Dispose();
			_state = new FreeRunState(_player);
		}
	}

	public override void Initialize() {
		base.Initialize(_player);
	}
	
	/// <summary>
	/// After the base update, the animation and arm are refreshed only if no event has already
	/// replaced _state.
	/// </summary>
	public override PlayerState UpdateState(Player player) {
		base.UpdateState(player);
		if(_state == this) {
			_animationManager.InAir(_pb.GetDirection.y);
			UpdateArm();
		}
		return _state;
	}

	/// <summary>
	/// The first call only creates the line as a child of the player; its positions are filled on
	/// later calls. Both ends are shifted by Vector3.back on z.
	/// </summary>
	private void ShowAimLineTo(Vector2 targetPosition) {
		if(_aimLine != null) {
			_aimLine.positions[0] = _animationManager.avatarInfo.projectilePlace.position + Vector3.back;
			_aimLine.positions[1] = (Vector3)targetPosition + (Vector3.back);
		} else {
			GameObject aimlineGameObject = GameObject.Instantiate(_player.aimLine.gameObject);
			aimlineGameObject.transform.parent = _playerTransform;
			_aimLine = aimlineGameObject.GetComponent<LineRendererDottedLine>();
		}
	}

	private void HideAimLine() {
		if(_aimLine != null) {
			GameObject.Destroy(_aimLine.gameObject);
		}
	}
	
	/// <summary>
	/// Bands are checked in order. The narrow arm band aims at once and draws the line. The rope
	/// band also rotates the arm and sets aimed. Otherwise the arm returns to Follow mode and the
	/// line is removed, and the gun is unaimed only in the third branch.
	/// </summary>
	private void UpdateArm() {
		Collider2D obstacle;
		Collider2D hook;
		Collider2D noHook;

		if((obstacle = ScanAreaForAnchorCollider(_armRange, _armMinRange)) != null) {
			_animationManager.leftArm.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
			_animationManager.AimImmediate();
			ShowAimLineTo(obstacle.transform.position);
		} else if ((hook = ScanAreaForAnchorCollider(_maxRopeExtends, _minRopeExtends)) != null) {
			_animationManager.leftArm.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
			Vector2 vectorToHook = (hook.transform.position - _animationManager.leftArm.position).normalized;
			Vector2 pointOnCh = new Vector2(hook.transform.position.x, hook.transform.position.y - 1);
			Vector2 chToHook = (new Vector2(hook.transform.position.x, hook.transform.position.y) - pointOnCh).normalized;
			float angle = Vector2.Angle(vectorToHook, chToHook);
			// chToHook always points straight up, so angle is measured from vertical. A hook level
			// to the right gives 90 and a z rotation of 0; a hook at 45 degrees up-right gives 45
			// and 45.
			_animationManager.leftArm.rotation = Quaternion.Euler(_animationManager.leftArm.rotation.eulerAngles.x, _animationManager.leftArm.rotation.eulerAngles.y, 90 - angle);
			_animationManager.AimImmediate();
			ShowAimLineTo(hook.transform.position);
			aimed = true;
		} else if ((noHook = ScanAreaForAnchorCollider(-4.0f, -0.5f)) == null) {
			aimed = false;
			_animationManager.UnaimGun();
			_animationManager.UnequipGun();
			_animationManager.leftArm.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
			HideAimLine();
		} else {
			_animationManager.UnequipGun();
			_animationManager.leftArm.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
			HideAimLine();
		}
	}
	
	/// <summary>
	/// centerFromGround is straight up, so the angle shows how far the first contact lies from
	/// directly beneath. A contact straight below gives 0 degrees and a LandingState; a side
	/// contact gives 90, over the 20 limit, and pushes back.
	/// </summary>
	private void Landing(Collision2D collision) {
		Vector2 centerFromGround = _playerTransform.position - new Vector3(_playerTransform.position.x, _playerTransform.position.y - 1.0f);
		Vector2 contactPointFromCenter = (Vector2)_playerTransform.position - collision.contacts[0].point;
		float angle = Vector2.Angle(centerFromGround, contactPointFromCenter);
		
		if(angle > 20) {
			PushBack();
		} else {
			Dispose();
			_state = new LandingState(_player);
		}
	}
	private void JumpEnd() {
		_pb.JumpEnd();
	}
	private void PushBack() {
		_animationManager.Wreck(true);
	}

	/// <summary>
	/// Acts only on a true interact value. It scans the full rope band, and a hit switches to
	/// ShootingState with that anchor's AnchorBehaviour.
	/// </summary>
	private void OnInterract() {
		if(DataRouter.GetData<bool>(DataType.PlayerInterract)){
			Collider2D hook = ScanAreaForAnchorCollider();
			if(hook) {
				Dispose();
				_state = new ShootingState(_player, _animationManager, hook.GetComponent<AnchorBehaviour>());
			}
		}
	}

	private void OnDeath() {
		Dispose();
		_state = new DeathState(_playerTransform);
	}

	private Collider2D ScanAreaForAnchorCollider() {
		return ScanAreaForAnchorCollider(_maxRopeExtends, _minRopeExtends);
	}

	/// <summary>
	/// Bubble-sorts the anchor-layer overlaps by squared distance, nearest first, then takes the
	/// first one right of the player and at least areaMinRange away. Only that anchor gets a circle
	/// cast along the rope line against ropeObstacleLayers, with radius half the player's vertical
	/// extent. Any hit returns null without trying farther anchors, and an empty overlap also
	/// returns null.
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
				Vector2 rayStart = new Vector2(_playerTransform.position.x, _playerTransform.position.y);
				Vector2 rayEnd = new Vector2(possibleHook.transform.position.x, possibleHook.transform.position.y);
				RaycastHit2D hit = Physics2D.CircleCast(rayStart, _player.GetComponent<Collider2D>().bounds.extents.y / 2, (rayEnd - rayStart).normalized, Vector2.Distance(rayStart, rayEnd), _player.ropeObstacleLayers.value);
				if(hit.collider != null){
					return null;
				}
				return possibleHook;
			}
		}

		return null;
	}

	private bool TestRayIntersect() {
		return false;
	}

	public override void SwitchState() {
	}

	/// <summary>
	/// Reverses each constructor subscription and clears shooting preparation before destroying the
	/// aim line.
	/// </summary>
	protected override void Dispose() {
		base.Dispose();
		DataRouter.UnsubscribeFrom(DataType.ChargedInterract, JumpEnd);
		DataRouter.UnsubscribeFrom(DataType.PlayerInterract, OnInterract);
		Camera.main.GetComponent<CameraBehaviour>().OutOfViewEvent -= OnDeath;
		_playerTransform.GetComponent<DamageListener>().DurabilityEmptyEvent -= OnDeath;
		_pb.GroundedEvents -= OnGrounded;
		_animationManager.PrepareShoot(false);
		if(aimed) {
			_animationManager.UnaimGun();
			_animationManager.UnequipGun();
		}
		HideAimLine();
	}
}
