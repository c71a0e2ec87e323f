/*
 * Player state for firing the rope at an anchor. The constructor attaches the line to the avatar's
 * rope point, aims the left arm at the anchor and connects the anchor. It then immediately picks
 * the next state: Overshoot for anchors with OvershootAnchor, Swing otherwise. UpdateState keeps
 * the line's start on the rope point.
 */
using UnityEngine;

public class ShootingState : PlayerState
{
	private Transform _target;
	private AnchorBehaviour _anchor;
	public ShootingState(Player player, AvatarAnimationManager animationManager ,AnchorBehaviour anchor)
	{
		_player = player;
		_animationManager = animationManager;
		_target = anchor.GetConnectPoint;
		_anchor = anchor;

		_player.line.probeAnchor = _animationManager.avatarInfo.ropePlace;
		_player.line.transform.parent = _animationManager.avatarInfo.ropePlace;
		_player.line.transform.position = Vector3.zero;
		_player.line.SetPosition(0, _animationManager.avatarInfo.ropePlace.position );
        _player.line.SetPosition(1, _animationManager.avatarInfo.ropePlace.position );

		var targetDirection = (_target.position - _animationManager.leftArm.position).normalized;
		var pointBelowTarget = new Vector2(_target.position.x , _target.position.y - 1);
		// pointBelowTarget is one unit straight below the target, so upDirection is always world
		// up (0, 1).
		var upDirection = (new Vector2(_target.position.x, _target.position.y) - pointBelowTarget).normalized;
		float angle = Vector2.Angle(targetDirection, upDirection);

		_animationManager.EquipGun();
		_animationManager.AimImmediate();

		// Override mode lets the transform rotation set below drive the bone.
		_animationManager.leftArm.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
		// Vector2.Angle is unsigned: a target straight above the arm gives 0° and a z of 90, and
		// one level with it gives 90° and a z of 0, whether it is to the left or the right.
		_animationManager.leftArm.rotation = Quaternion.Euler(_animationManager.leftArm.rotation.eulerAngles.x, _animationManager.leftArm.rotation.eulerAngles.y, 90 - angle);
		_state = this;
		ShootTimeUp();
		_player.sound.Play<WeaponSounds>(_player.AnimationManager.avatarInfo.playListType);
	}

	void ShootTimeUp()
	{
		Dispose();
		_anchor.Connected();
		if (_target.GetComponent<OvershootAnchor>())
		{
			// A trigger collider no longer blocks physical contact, so the player can pass through
			// an overshoot anchor.
			_target.GetComponent<Collider2D>().isTrigger = true;
			_state = new OvershootState(_player.transform, _target);
		}
		else
		{
			_state = new SwingState(_player.transform, _anchor);
		}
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
		_player.line.SetPosition(0, _animationManager.avatarInfo.ropePlace.position);
		_animationManager.PrepareShoot(true);
		return _state;
	}

	protected override void Dispose()
	{			
		_animationManager.PrepareShoot(false);
	}
}
