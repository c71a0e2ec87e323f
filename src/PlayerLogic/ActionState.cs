/*
 * Runs the player's behaviour while acting: construction enables three skills and subscribes to
 * their trigger-begin callbacks and to two data-router activations. Each physics step Player calls
 * UpdateState, which checks for foes ahead and returns _state, so a contact handler that stores a
 * new StunState, HypnotizedState or DrawnState there becomes the player's state on the next step.
 * Handlers call Dispose first so this state stops reacting once replaced. The trap-shooting and
 * trap-destruction activations both pick targets from one shared scan that keeps only objects to
 * the right of the player, sorted nearest first.
 */
using UnityEngine;
using PathologicalGames;

namespace PlayerLogic
{
    public class ActionState : PlayerState
    {
        protected SkillsManager _skillsManager;

        /// <summary>
        /// Copies the player's transform, platformer body and animation manager into the inherited
        /// fields, then registers the contact and router callbacks that Dispose later removes.
        /// </summary>
        public ActionState(Player player)
        {
            _player = player;
            _playerTransform = player.transform;

            _pb = _playerTransform.GetComponent<CustomPlatformerBody>();

            _animationManager = player.AnimationManager;

            _skillsManager = player.skillsManager;
            // Enabling all skills here and Initializing here for all enabled Skills from toDispose list
            _skillsManager.EnableSkill<BombGetTouch>();
            _skillsManager.EnableSkill<HypnosisListener>();
            _skillsManager.EnableSkill<QuickSandGetTouch>();

            // Each callback receives the trigger collider; the handlers below inspect its
            // components to build the next state.
            _skillsManager.SubscribeToTriggerBegin<BombGetTouch>(OnBombContact);
            _skillsManager.SubscribeToTriggerBegin<HypnosisListener>(OnHypnosis);
            _skillsManager.SubscribeToTriggerBegin<QuickSandGetTouch>(OnQuicksand);

            DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.TrapDestructionActivate, OnTrapDestruction);
            DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.TrapShootingActivate, OnTrapShooting);
        }

        /// <summary>
        /// Sends FoeSeen = true whenever at least one trap, NPC or quicksand collider lies ahead
        /// between 1 unit and the attack distance; it sends nothing when none do, so this method
        /// never clears the flag.
        /// </summary>
        protected void CheckFoeAhead()
        {
            System.Collections.Generic.List<Collider2D> traps = GetAvailableTrapsInRangeSorted(1, _player.GetAttackDistance);

            if (traps.Count > 0)
            {
                DataTransfer.DataRouter.SendData(DataTransfer.DataType.FoeSeen, true);
            }
        }

        private void OnTrapShooting()
        {
            // Acts only when the sent value is positive, and fires a single pooled projectile from
            // the avatar's projectile place at the nearest target ahead, traps[0].
            if (DataTransfer.DataRouter.GetData<float>(DataTransfer.DataType.TrapShootingActivate) > 0)
            {
                System.Collections.Generic.List<Collider2D> traps = GetAvailableTrapsInRangeSorted(1, _player.GetAttackDistance);

                if (traps.Count > 0)
                {
                    Transform projectileTransform = PoolManager.Pools[PoolName.PROJECTILES].Spawn(
                        _animationManager.avatarInfo.lethalProjectilePrefab.transform,
                        _animationManager.avatarInfo.projectilePlace.position,
                        Quaternion.identity);

                    var proj = projectileTransform.GetComponent<TargetedProjectileBehaviour>();
                    proj.Init();
                    proj.SetTarget(traps[0].transform);
                    proj.Release();
                }
            }
        }

        /// <summary>
        /// Router callback: when the sent value is positive, sends 10 kinetic damage to each of the
        /// nearest targets ahead, at most five; with seven in range only the five closest are hit,
        /// with two only those two.
        /// </summary>
        private void OnTrapDestruction()
        {
            if (DataTransfer.DataRouter.GetData<float>(DataTransfer.DataType.TrapDestructionActivate) > 0)
            {
                System.Collections.Generic.List<Collider2D> traps = GetAvailableTrapsInRangeSorted(1, _player.GetAttackDistance);
                int length = Mathf.Clamp(traps.Count, 0, 5);

                for (int i = 0; i < length; i++)
                {
                    var trap = traps[i];

					DamageDealer damageDealer = DamageManager.instance.GetDamageDealer<KineticDamager>();
					damageDealer.SendDamage(trap.gameObject, 10);
                }
            }
        }

        /// <summary>
        /// Return trap list in distance order
        /// </summary>
        /// <returns>The available traps in range sorted.</returns>
        /// <param name="areaMinRange">Minimal range.</param>
        /// <param name="areaMaxRange">Maximal range.</param>
        private System.Collections.Generic.List<Collider2D> GetAvailableTrapsInRangeSorted(float areaMinRange, float areaMaxRange)
        {
            var trapsInRange = new System.Collections.Generic.List<Collider2D>();

            // One circle query per layer, each of radius areaMaxRange around the player; a
            // GameObject has a single layer, so the three results don't overlap.
            trapsInRange.AddRange(Physics2D.OverlapCircleAll(_playerTransform.position, areaMaxRange, 1 << LayerMask.NameToLayer(PhysicalLayers.TRAP)));
            trapsInRange.AddRange(Physics2D.OverlapCircleAll(_playerTransform.position, areaMaxRange, 1 << LayerMask.NameToLayer(PhysicalLayers.NPC)));
            trapsInRange.AddRange(Physics2D.OverlapCircleAll(_playerTransform.position, areaMaxRange, 1 << LayerMask.NameToLayer(PhysicalLayers.QUICKSAND)));

            var trapsAhead = new System.Collections.Generic.List<Collider2D>();

			// Keeps only colliders strictly to the right of the player and at least areaMinRange
			// away. With the player at (0,0) and areaMinRange 1, colliders at (3,0), (2,0), (-1,0)
			// and (0.5,0) leave (3,0) and (2,0).
			for(int i = 0; i < trapsInRange.Count; i++)
			{
				if(trapsInRange[i].transform.position.x > _playerTransform.position.x)
				{
	                if (Vector2.Distance(_playerTransform.position, trapsInRange[i].transform.position) >= areaMinRange)
	                {
	                    trapsAhead.Add(trapsInRange[i]);
	                }
				}
            }

            trapsInRange = null;

            // Bubble sort, ascending by squared distance over full 3D positions; the example
            // becomes (2,0), (3,0), so index 0 is the nearest.
            for (int i = 0; i < trapsAhead.Count; i++)
            {
                for (int j = 0; j < trapsAhead.Count - i - 1; j++)
                {
                    if (
                       (trapsAhead[j].transform.position - _playerTransform.position).sqrMagnitude >
                       (trapsAhead[j + 1].transform.position - _playerTransform.position).sqrMagnitude)
                    {
                        Collider2D temp = trapsAhead[j];
                        trapsAhead[j] = trapsAhead[j + 1];
                        trapsAhead[j + 1] = temp;
                    }
                }
            }

            return trapsAhead;
        }

        /// <summary>
        /// Casts from half a unit above the player to the target against the player's
        /// obstacleLayers; true only when the first hit is some collider other than the target,
        /// false when nothing is hit or the target is hit first.
        /// </summary>
        private bool HasObstacleTowards(Collider2D target)
        {
            Vector2 from = new Vector2(_playerTransform.position.x, _playerTransform.position.y + 0.5f); // By its center
            Vector2 to = new Vector2(target.transform.position.x, target.transform.position.y);
            var hit = Physics2D.Linecast(from, to, (int)_player.obstacleLayers);

            if (hit.collider != null && target != hit.collider)
            {
				return true;
            }

            return false;
        }

        /// <summary>
        /// Ignores player and runs only the base Initialize.
        /// </summary>
        public virtual void Initialize(Player player){
            base.Initialize();

        }

        /// <summary>
        /// Reacts only when the trigger carries an ExplosiveTrapBehaviour: disposes this state,
        /// wakes the platformer body and sets its velocity to the trap's force relative to the
        /// player, then stores a new StunState for UpdateState to return.
        /// </summary>
        protected void OnBombContact(Collider2D trigger)
        {
            if (trigger.GetComponent<ExplosiveTrapBehaviour>())
            {
				Dispose();
                var velocityScale = trigger.GetComponent<ExplosiveTrapBehaviour>().GetForceRelativeTo(_playerTransform);

                if (_pb.GetCollisionInfo().below)
                {
                    velocityScale = new Vector2(velocityScale.x, velocityScale.y);
                }

                // Ground speed is zeroed only when the player is left of the trap and the trap's
                // randomDirection flag is set.
                if (_playerTransform.position.x < trigger.transform.position.x && trigger.GetComponent<ExplosiveTrapBehaviour>().randomDirection)
                {
                    _pb.groundSpeed = 0;
                }

                _pb.Sleep(false);
                _pb.SetVelocity(velocityScale);

                // Unlike the other handlers, this one initializes the new state before it is
                // returned.
                _state = new StunState(_playerTransform);
                _state.Initialize();

            }
        }

        /// <summary>
        /// Dispose runs first so no further trigger or router callback reaches this state; the
        /// hypnosis duration comes from the trigger's HypnotizeSkill.
        /// </summary>
        protected void OnHypnosis(Collider2D trigger)
        {
			Dispose();
            _state = new HypnotizedState(_player, trigger.GetComponent<HypnotizeSkill>().duration);
        }

        /// <summary>
        /// Virtual so derived states can react differently; passes the trap's gravityScale and the
        /// trigger itself to DrawnState.
        /// </summary>
        protected virtual void OnQuicksand(Collider2D trigger)
        {
			Dispose();
            _state = new DrawnState(_player, trigger.GetComponent<QuickSandTrap>().gravityScale, trigger);
        }

        /// <summary>
        /// Called from Player.FixedUpdate; the returned value becomes player.state, so returning a
        /// handler-assigned _state performs the transition.
        /// </summary>
        public override PlayerState UpdateState(Player player)
        {
            CheckFoeAhead();

            return _state;
        }

        /// <summary>
        /// Removes all three trigger-begin subscriptions and both router subscriptions made in the
        /// constructor and disables the bomb and hypnosis skills; handlers call it before choosing
        /// the next state.
        /// </summary>
        protected override void Dispose()
        {
            _skillsManager.UnsubscribeFromTriggerBegin<BombGetTouch>(OnBombContact);
            _skillsManager.UnsubscribeFromTriggerBegin<QuickSandGetTouch>(OnQuicksand);
            _skillsManager.UnsubscribeFromTriggerBegin<HypnosisListener>(OnHypnosis);
            _skillsManager.DisableSkill<BombGetTouch>();
            _skillsManager.DisableSkill<HypnosisListener>();

            DataTransfer.DataRouter.UnsubscribeFrom(DataTransfer.DataType.TrapDestructionActivate, OnTrapDestruction);
            DataTransfer.DataRouter.UnsubscribeFrom(DataTransfer.DataType.TrapShootingActivate, OnTrapShooting);
        }
    }
}
