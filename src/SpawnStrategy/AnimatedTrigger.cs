/*
 * Concrete trigger with empty hooks, so a contact produces only the base class's start and end
 * signals.
 */
using UnityEngine;

namespace SpawnStrategy
{
	public class AnimatedTrigger : TouchableTriggerBehaviour
	{
		public ToggleAnimationManager view;

		public AnimatedTrigger()
		{
		}

		public override void Init ()
		{
		}

		public override void Dispose ()
		{
		}

		protected override void AffectOnSelf ()
		{
		}

		protected override void AffectOnTrigger (Collider2D trigger)
		{
		}
	}
}
