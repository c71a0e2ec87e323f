/*
 * A bonus pickup whose collect step only raises the base CollectEvent.
 */
using UnityEngine;

public class GemBehaviour : BonusBehaviour
{
    protected override void OnCollect()
	{
        base.OnCollect();
	}
}
