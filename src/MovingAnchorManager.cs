/*
 * Spawns unconditionally whenever the base SpawnManager invokes its update hook.
 */
using UnityEngine;

public class MovingAnchorManager : SpawnManager {
    protected override void UpdateHook()
    {
        Spawn();
    }
}
