/*
 * Base for 2D trap triggers. Entering posts TrapTriggerStart with id and then runs both subclass
 * hooks; leaving posts TrapTriggerEnd.
 */
using UnityEngine;
using DataTransfer;

namespace SpawnStrategy
{
	[RequireComponent(typeof(Collider2D))]
	[RequireComponent(typeof(Rigidbody2D))]
	public abstract class TouchableTriggerBehaviour : MonoBehaviour, ISpawnable
	{
		[SerializeField]
		protected bool _activated;

		public string id = "0";
		public LayerMask contactLayers = 1 << 9;

		public abstract void Init();

		public abstract void Dispose();

		protected abstract void AffectOnSelf();

		protected abstract void AffectOnTrigger(Collider2D trigger);

		private void OnTriggerEnter2D(Collider2D trigger)
		{
			SendSignal(trigger, DataType.TrapTriggerStart);

			// Handler1
			AffectOnSelf();

			// Handler2
			AffectOnTrigger(trigger);
		}

		private void OnTriggerExit2D(Collider2D trigger)
		{
			// Handler
			SendSignal(trigger, DataType.TrapTriggerEnd);
		}

		private void SendSignal(Collider2D trigger, DataType signalType)
		{
			// Shift binds tighter than &, so this tests the collider's layer bit against
			// contactLayers. The default mask, 1 << 9, lets only layer 9 post signals, while the
			// enter hooks run for any layer.
			if ((1 << trigger.gameObject.layer & contactLayers) != 0)
			{
				DataRouter.SendData<string>(signalType, id);
			}
		}
	}
}
