/*
 * Deals kinetic damage to a receiver that has a DamageListener. The effect is spawned at once and
 * the hit lands 0.1 seconds later on the Player time channel.
 */
using UnityEngine;

public class KineticDamager : DamageDealer
{
    public override void Initialize(Transform successVFX)
    {
        _successVFX = successVFX;
    }

    public override void SendDamage(GameObject receiver, float value)
    {
        if (receiver.GetComponent<DamageListener>())
        {
            // A second call before the timer fires replaces the stored receiver and value.
            _receiver = receiver;
            _value = value;
            TimeManager.SetTimer(TimeChannelType.Player, 0.1f, DealDamage);
            SpawnVFX();
        }
    }

    private void DealDamage()
    {
        _receiver.GetComponent<DamageListener>().Hit(_value);
    }
}
