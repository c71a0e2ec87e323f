/*
 * Spawn manager subclass whose per-frame update hook is left empty.
 */
using UnityEngine;

public class CharacterManager : SpawnManager
{
    protected override void UpdateHook(){}
}
