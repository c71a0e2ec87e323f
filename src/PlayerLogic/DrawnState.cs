/*
 * Slows and sinks the player in quicksand. The constructor swaps in a low ground speed, short
 * jumps and the given gravity scale, and Dispose restores them. Leaving the sand trigger moves to
 * FreeFallState if below it and to PushOffState otherwise, and interact jumps only from the upper
 * part.
 */
using UnityEngine;
using PlayerLogic;
using DataTransfer;

namespace PlayerLogic {
	// Character is drawn in quicksand
	public class DrawnState : ActionState {
		private const float _animationSpeed = 0.5f;
		/// <summary>
		/// Ground speed from before entering, restored by Dispose; the jump values are reset to
		/// fixed numbers instead.
		/// </summary>
		private float _previousSpeed;
		private bool _reEntered;
		private Collider2D _drawnCollider;
		private float _runSpeed = 1.0f;

		public DrawnState(Player player, float gravityScale, Collider2D drawnCollider) :base(player) {
			_previousSpeed = _pb.groundSpeed;
			_drawnCollider = drawnCollider;
			_pb.groundSpeed = 1.0f;
			_pb.minJumpHeight = 0.1f;
			_pb.maxJumpHeight = 0.2f;
			_pb.timeToJumpApex = 0.1f;
			_pb.gravityScale = gravityScale;
			_pb.SetVelocity(new Vector2(0, -0.1f));
			_animationManager =  player.AnimationManager;
			_animationManager.Landing();
			
			_skillsManager.EnableSkill<QuickSandGetTouch>();
			_skillsManager.SubscribeToTriggerEnd<QuickSandGetTouch>(LeaveSand);
			
			player.gameObject.GetComponent<DamageListener>().DurabilityEmptyEvent += OnDeath;
			player.PowerUpEvent += UpdateParameters;

			DataRouter.SubscribeTo(DataType.PlayerInterract, OnInterract);
		}

		public override void Initialize() {
			base.Initialize();
		}

		public override void SwitchState() {
			
		}

		/// <summary>
		/// Skips base.UpdateState; it only plays the run animation at half speed and returns the
		/// current state.
		/// </summary>
		public override PlayerState UpdateState(Player player) {
			_animationManager.Run(_animationSpeed, _animationSpeed);
			return _state;
		}

		protected override void OnQuicksand(Collider2D trigger) {
			// Re-entering marks the next sand exit as one to ignore.
			_reEntered = true;
		}

		private void LeaveSand(Collider2D collider) {
			if(_reEntered) {
				_reEntered = false;
				return;
			}
			
			// A position below the collider's bottom edge means the player sank through; otherwise
			// the exit was upward.
			if(_playerTransform.position.y < collider.bounds.center.y - collider.bounds.extents.y) {
				Dispose();
				_state = new FreeFallState(_playerTransform);
			}
			else {
				Dispose();
				_state = new PushOffState(_player);
			}
		}

		private void OnInterract() {
			// don't jump if character in the center of quicksand
			if(_playerTransform.position.y < _drawnCollider.bounds.center.y - _drawnCollider.bounds.extents.y / 3) {
				return;
			}

			if(DataRouter.GetData<bool>(DataType.PlayerInterract)) {
				_pb.JumpStart();
			}
		}

		private void UpdateParameters() {
			_runSpeed = _player.runSpeed;
			_pb.SetConstantSpeed(_runSpeed);
		}

		private void OnDeath() {
			Dispose();
			_state = new DeathState(_playerTransform);
		}
		
		protected override void Dispose() {
			base.Dispose();
			_reEntered = false;
			_player.Mobilize(true);
			_pb.gravityScale = 1.0f;
			_pb.groundSpeed = _previousSpeed;
			_pb.minJumpHeight = 0.4f;
			_pb.maxJumpHeight = 2.0f;
			_pb.timeToJumpApex = 0.4f;

			DataRouter.UnsubscribeFrom(DataType.PlayerInterract, OnInterract);

			_skillsManager.DisableSkill<QuickSandGetTouch>();
			_skillsManager.UnsubscribeFromTriggerEnd<QuickSandGetTouch>(LeaveSand);
			
			_player.gameObject.GetComponent<DamageListener>().DurabilityEmptyEvent -= OnDeath;
			_player.PowerUpEvent -= UpdateParameters;
		}
	}
}
