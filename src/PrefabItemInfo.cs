/*
 * Pairs an item type with a prefab or scene object for CustomPrefabCollection's inspector list.
 */
using System;
using UnityEngine;

[Serializable]
public class PrefabItemInfo
{
	public CustomItemType type;
	public GameObject item;
}
