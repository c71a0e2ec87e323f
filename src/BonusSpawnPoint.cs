/*
 * Spawn marker carrying an item subtype that defaults to Coin.
 */
#region

using UnityEngine;

#endregion

public class BonusSpawnPoint : SpawnPoint
{
    public CustomItemType subtype = CustomItemType.Coin;
}
