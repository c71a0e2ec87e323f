#region

using UnityEngine;

#endregion

/// <summary>
/// Spawn marker with a platform item type and an assist time of half a second by default.
/// </summary>
public class PlatformSpawnPoint : SpawnPoint
{
    public CustomItemType platformType;
    public float assistTime = 0.5f;
}
