/*
 * Concrete trigger with a GameObject view and empty hooks; a contact only posts the base class's
 * signals.
 */
using UnityEngine;

namespace SpawnStrategy
{
	public class StaticTrigger : TouchableTriggerBehaviour
	{
		public GameObject view;

		public StaticTrigger()
		{
		}

		public override void Init()
		{
		}

		public override void Dispose()
		{
		}

		protected override void AffectOnSelf()
		{
		}

		protected override void AffectOnTrigger(Collider2D trigger)
		{
		}
	}
}
