/*
 * A coin whose collect step only runs CoinBehaviour's, which raises the base CollectEvent.
 */
using UnityEngine;

public class FakeCoinBehaviour : CoinBehaviour
{
	protected override void OnCollect ()
	{
		base.OnCollect ();
	}
}
