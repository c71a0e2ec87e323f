/*
 * A bonus pickup whose collect step only raises the base CollectEvent.
 */
using UnityEngine;

public class CoinBehaviour : BonusBehaviour
{
	public int value = 1;

	protected override void OnCollect()
	{
		base.OnCollect();
	}
}
