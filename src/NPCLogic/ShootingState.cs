/*
 * Ranged attack run by a launch timer and the attack animation's end event. Initialize shows a
 * warning sign on the NPC, turns it to face its target side and starts a timer of attackDelay;
 * when the timer fires, PrepareShot turns the NPC again and starts the attack animation. At the
 * attack's end, three handlers run in order: SpawnProjectile takes a projectile from the pool,
 * Release fires it and drops the sign, and Recoil starts a timer of spawnRecoil. When that timer
 * expires, the state switches to the calm state named by calmStateType. Each of the three handlers
 * unhooks itself after its first call, and the NPC is held in place throughout.
 */
using UnityEngine;

namespace NPCLogic 
{
	public class ShootingState : ActionState 
	{
		private Player _player;

		private Timer _launchTimer;

		private Timer _recoilTimer;

		private GameObject _projectilePrefab;

		private Transform _projectileSpawnPoint;

		private ProjectileBehaviour _projectile;

		private Transform _warningSign;

		private float _projectileSpeed = 3f;

		public ShootingState()
			: base()
		{
		}

		public override void Initialize (NPCBehaviour behaviour)
		{
			_behaviour = behaviour;
			_player = _behaviour.target;
			_projectileSpawnPoint = behaviour.projectileSpawnPoint;
			_projectilePrefab = behaviour.projectile;
			_behaviour.ShowCurrentState = this.GetType().ToString();
			_transform = _behaviour.transform;
			_projectileSpeed = _behaviour.projectileSpeed;

			_movementOperator = _behaviour.GetMovementOperator;

			_animationManager = _behaviour.GetComponent<NPCAnimationManager> ();
			// The order of subscription matters: events call handlers in that order, so the
			// projectile exists before Release uses _projectile.
			_animationManager.AttackEndEvent += SpawnProjectile;
			_animationManager.AttackEndEvent += Release;
			_animationManager.AttackEndEvent += Recoil;

			_launchTimer = new Timer ();
			_launchTimer.SetTimeLimit = _behaviour.attackDelay;
			_launchTimer.onTimeUp += PrepareShot;
			_launchTimer.StartTimer ();
			_recoilTimer = new Timer ();
			_recoilTimer.SetTimeLimit = _behaviour.spawnRecoil;
			_recoilTimer.onTimeUp += ReturnToCalm;

			ShowWarningSign ();
			UpdateBodyDirection ();
			_state = this;
		}

		private void PrepareShot()
		{
			_launchTimer.ResetToBegin ();
			UpdateBodyDirection ();
			_animationManager.Attack ();
		}

		private void ShowWarningSign()
		{
			if (_behaviour.warningSign)
			{
				Collider2D collider = _behaviour.GetComponent<Collider2D>();
				Vector3 spawnPosition = new Vector3(collider.bounds.center.x, collider.bounds.center.y + collider.bounds.extents.y, _behaviour.transform.position.z) + (Vector3)_behaviour.warningOffset;
				// The second argument passes the NPC transform as the parent of the spawned sign.
				_warningSign = PathologicalGames.PoolManager.Pools [PoolName.VISUAL_EFFECTS].Spawn (_behaviour.warningSign.transform, _transform);
				_warningSign.transform.position = spawnPosition;
				_warningSign.GetComponent<WarningSignAnimationManager> ().Init ();
				_warningSign.GetComponent<WarningSignAnimationManager> ().ToggleState (WarningType.Warning);
			}
		}

		public override BaseState UpdateState()
		{
			_movementOperator.UpdateMovement (Vector2.zero);
			_launchTimer.TryTick ();
			_recoilTimer.TryTick ();
			return _state;
		}

		private void UpdateBodyDirection()
		{
			Vector3 direction = CalculateDirection ();
			_behaviour.transform.localScale = new Vector3(direction.x * -1, _behaviour.transform.localScale.y, _behaviour.transform.localScale.z);
		}

		private Vector3 CalculateDirection()
		{
			Vector3 direction = Vector3.zero;

			if (_behaviour.dynamicSightDirection)
			{
				// With dynamicSightDirection the result depends on the player's side: a player to
				// the left yields Vector3.right. Without it, a defaultSightDirection other than
				// Left or Right leaves the vector at zero.
				if (_player.transform.position.x < _transform.position.x)
				{
					direction = Vector3.right;
				} else {
					direction = Vector3.left;
				}
			} else {
				switch (_behaviour.defaultSightDirection)
				{
				case HorizontalSide.Left:
					direction = Vector3.left;
					break;
				case HorizontalSide.Right:
					direction = Vector3.right;
					break;
				}
			}
			return direction;
		}

		public virtual void SpawnProjectile()
		{
			Quaternion spawnRotation;
			Vector3 direction = Vector3.zero;
			if (_behaviour.sniping)
			{
				// Sniping aims straight at the target. Vector3.Angle returns the unsigned angle
				// from up, so a target up and to the right at 45 degrees gives a z rotation of
				// -45.
				direction = (_behaviour.target.transform.position - _behaviour.transform.position).normalized;
				float angleInDegrees = Vector3.Angle(Vector3.up, direction);
				spawnRotation = Quaternion.Euler(0, 0, angleInDegrees*-1);
			} else {
				direction = CalculateDirection ();
				// Otherwise the rotation is 270 or 90 degrees about z depending on which side the
				// player is on, while the travel direction comes from CalculateDirection.
				if (_player.transform.position.x > _transform.position.x)
				{
					spawnRotation = Quaternion.Euler (0, 0, 270);
				} else {
					spawnRotation = Quaternion.Euler (0, 0, 90);
				}
			}

			_projectile = PathologicalGames.PoolManager.Pools [PoolName.PROJECTILES].Spawn (_projectilePrefab.transform, _projectileSpawnPoint.position, spawnRotation).GetComponent<ProjectileBehaviour> ();
			_projectile.Init();
			_projectile.speed = _projectileSpeed;
			_projectile.SetDirection (direction);
			// Despawn returns the projectile to the pool when it raises DestroyEvent, then clears
			// the field.
			_projectile.DestroyEvent += Despawn;
			_animationManager.AttackEndEvent -= SpawnProjectile;
		}

		public void Release()
		{
			_behaviour.PlaySound (PlaylistType.Attack);
			_projectile.Release ();
			_animationManager.AttackEndEvent -= Release;
			DespawnWarning ();
		}

		private void DespawnWarning()
		{
			if (_warningSign)
			{
				PathologicalGames.PoolManager.Pools [PoolName.VISUAL_EFFECTS].Despawn (_warningSign.transform);
				_warningSign = null;
			}
		}

		protected virtual void Despawn(ProjectileBehaviour sender)
		{
			_projectile.Dispose ();
			_projectile.DestroyEvent -= Despawn;
			PathologicalGames.PoolManager.Pools [PoolName.PROJECTILES].Despawn (_projectile.transform);
			_projectile = null;
		}

		private void Recoil()
		{
			_recoilTimer.StartTimer ();
			_animationManager.AttackEndEvent -= Recoil;
		}

		private void ReturnToCalm()
		{
			_animationManager.Idle ();
			_launchTimer.ResetToBegin ();
			_state = (CalmState)System.Activator.CreateInstance (System.Type.GetType (_behaviour.calmStateType));
			_state.Initialize (_behaviour);
			// Dispose runs after the calm state is initialized and returns any projectile still
			// out to the pool, so no shot outlives this state.
			Dispose ();
		}

		protected override  void ReactOnTarget()
		{
			base.ReactOnTarget ();
		}

		public override void Dispose()
		{
			DespawnWarning ();

			// A projectile that Despawn has not already returned is disposed and pooled here.
			// Because Despawn sets the field to null, the same projectile is not returned twice.
			if (_projectile != null)
			{
				_projectile.Dispose();
				_projectile.DestroyEvent -= Despawn;
				PathologicalGames.PoolManager.Pools [PoolName.PROJECTILES].Despawn (_projectile.transform);
				_projectile = null;
			}

			_recoilTimer.onTimeUp -= ReturnToCalm;
			_launchTimer.onTimeUp -= PrepareShot;
			// Removing handlers that already unhooked themselves does nothing, so these lines hold
			// at any point in the attack.
			_animationManager.AttackEndEvent -= SpawnProjectile;
			_animationManager.AttackEndEvent -= Release;
			_animationManager.AttackEndEvent -= Recoil;
			_launchTimer.Reset ();
			_launchTimer = null;
			_recoilTimer.Reset ();
			_recoilTimer = null;
		}
	}
}
