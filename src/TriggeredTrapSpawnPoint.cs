/*
 * Fragile spawn marker that adds a string id defaulting to "0".
 */
#region

using UnityEngine;

#endregion

public class TriggeredTrapSpawnPoint : FragileSpawnPoint
{
    public string id = "0";
}
