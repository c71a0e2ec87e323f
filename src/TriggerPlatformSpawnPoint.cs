/*
 * Platform spawn marker that adds a string id defaulting to "0".
 */
#region

using UnityEngine;

#endregion

public class TriggerPlatformSpawnPoint : PlatformSpawnPoint
{
    public string id = "0";
}
