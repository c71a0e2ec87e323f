/*
 * Common lookup contract for typed collections. It is a MonoBehaviour, so collections can sit in
 * scenes and nest inside CustomItemInfo entries.
 */
using UnityEngine;

public abstract class TypeBasedCollection : MonoBehaviour
{
	public abstract bool ContainsItem<TItem>(CustomItemType type);

	public abstract TItem GetItem<TItem>(CustomItemType type);

	public abstract TItem GetLastSelectedItem<TItem>();

	public abstract int Count();
}
