/*
 * Static trap spawn marker with an integer id and a drop delay.
 */
#region

using UnityEngine;

#endregion

public class DropTrapSpawnPoint : StaticTrapSpawnPoint
{
    public int id;
    public float dropDelay;
}
