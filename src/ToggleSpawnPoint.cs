/*
 * Spawn marker holding a subtype, an initial toggled state, a one-second toggle timeout and a
 * string id.
 */
#region

using UnityEngine;

#endregion

public class ToggleSpawnPoint : SpawnPoint
{
    public CustomItemType subtype;
    public bool toggled;
    public float toggleTimeOut = 1f;
    public string id = "0";
}
