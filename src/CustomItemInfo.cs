/*
 * Pairs an item type with a nested collection for CustomCollection's inspector list.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomItemInfo
{
	public CustomItemType type;
	public TypeBasedCollection item;
}
