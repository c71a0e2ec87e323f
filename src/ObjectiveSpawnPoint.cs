#region

using UnityEngine;

#endregion

/// <summary>
/// Save spawn marker that adds an item subtype and an objective id string.
/// </summary>
public class ObjectiveSpawnPoint : SaveSpawnPoint
{
    public CustomItemType subType;
    public string objectiveId;
}
