/*
 * Uses the same ordered, first-match lookup as CustomCollection, over type-to-GameObject pairs.
 * PrebuildState uses it for spawn managers and for each spawner's spawnable prefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CustomPrefabCollection : TypeBasedCollection 
{
	public List<PrefabItemInfo> collection;
	private PrefabItemInfo _lastSelectedItem;

	public override bool ContainsItem<TItem>(CustomItemType type)
	{
		foreach (PrefabItemInfo item in collection)
		{
			if (item.type == type) 
			{
				TItem convertedObject = (TItem) Convert.ChangeType(item.item, typeof(TItem));
				_lastSelectedItem = item;
				return true;
			}
		}

		return false;
	}

	public override TItem GetItem<TItem>(CustomItemType type)
	{
		foreach (PrefabItemInfo item in collection)
		{
			if (item.type == type) 
			{
				// Convert.ChangeType returns the stored GameObject unchanged only when TItem is
				// exactly GameObject; any other target type makes it throw.
				TItem convertedObject = (TItem) Convert.ChangeType(item.item, typeof(TItem));
				_lastSelectedItem = item;
				return convertedObject;
			}
		}

		Debug.LogError(this + " > can't find item of type " + type.ToString());
		return default(TItem);
	}

	public override TItem GetLastSelectedItem<TItem>()
	{
		// Throws if no lookup has matched yet, because _lastSelectedItem is still null.
		return (TItem) Convert.ChangeType(_lastSelectedItem.item, typeof(TItem));
	}

	public override int Count()
	{
		return collection.Count;
	}
}
