using UnityEngine;

public class FireDamager : DamageDealer
{
    public override void Initialize(Transform successVFX)
    {
        _successVFX = successVFX;
    }
    public override void SendDamage(GameObject reciever, float value)
    {
        if (reciever.GetComponent<DamageListener>())
        {
            _reciever = reciever;
            _value = value;
            TimeManager.SetTimer(TimeChannelType.Player, 0.3f, DealDamage);
            SpawnVFX();
        }
    }

    private void DealDamage()
    {
        _reciever.GetComponent<DamageListener>().Hit(_value);
    }
}
