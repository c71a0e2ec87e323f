/*
 * An inspector list of typed sub-collections, searched in order so that the first entry of a type
 * wins. ContainsItem and GetItem both record the match, so GetLastSelectedItem needs a successful
 * lookup first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CustomCollection : TypeBasedCollection 
{
	public List<CustomItemInfo> collection;
	private CustomItemInfo _lastSelectedItem;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public override bool ContainsItem<TItem>(CustomItemType type)
	{
		foreach (CustomItemInfo item in collection) 
		{
			if (item.type == type) 
			{
				// The conversion runs even though only true is returned, so a stored object that
				// is not exactly TItem throws here instead of giving false.
				TItem convertedObject = (TItem) Convert.ChangeType(item.item, typeof(TItem));
				_lastSelectedItem = item;
				return true;
			}
		}

		return false;
	}

	public override TItem GetItem<TItem>(CustomItemType type)
	{
		foreach (CustomItemInfo item in collection)
		{
			if (item.type == type) 
			{
				TItem convertedObject = (TItem) Convert.ChangeType(item.item, typeof(TItem));
				_lastSelectedItem = item;
				return convertedObject;
			}
		}

		// A miss logs an error and returns default, which is null for reference types, so callers
		// must check the result.
		Debug.LogError(this + " > can't find item of type " + type.ToString());
		return default(TItem);
	}

	public override TItem GetLastSelectedItem<TItem>()
	{
		return (TItem) Convert.ChangeType(_lastSelectedItem.item, typeof(TItem));
	}

	public override int Count()
	{
		return collection.Count;
	}
}
