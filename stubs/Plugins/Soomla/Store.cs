// Stand-in for Soomla Store: the store registry, balances and equipping kept in PlayerPrefs, and the store events.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class StoreEvents
	{
		public delegate void Action();

		public static Action OnSoomlaStoreInitialized;
		public static System.Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static System.Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static System.Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static System.Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static System.Action<EquippableVG> OnGoodEquipped;
	}

	public static class SoomlaStore
	{
		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			Debug.Log("SoomlaStore: initialized with assets version " + storeAssets.GetVersion());
			if (StoreEvents.OnSoomlaStoreInitialized != null)
			{
				StoreEvents.OnSoomlaStoreInitialized();
			}
		}
	}

	public static class StoreInfo
	{
		private static readonly Dictionary<string, VirtualItem> _items = new Dictionary<string, VirtualItem>();

		public static List<VirtualGood> Goods { get; private set; } = new List<VirtualGood>();
		public static List<VirtualCategory> Categories { get; private set; } = new List<VirtualCategory>();

		internal static void SetStoreAssets(IStoreAssets storeAssets)
		{
			_items.Clear();
			Goods = new List<VirtualGood>(storeAssets.GetGoods());
			Categories = new List<VirtualCategory>(storeAssets.GetCategories());
			List<VirtualItem> all = new List<VirtualItem>(storeAssets.GetCurrencies());
			all.AddRange(storeAssets.GetCurrencyPacks());
			all.AddRange(Goods);
			foreach (VirtualItem item in all)
			{
				_items[item.ID] = item;
			}
		}

		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			if (!_items.TryGetValue(itemId, out item))
			{
				// An unknown id logs an error and gives null in this stub, unlike Soomla, which
				// throws VirtualItemNotFoundException.
				Debug.LogError("SoomlaStore: no virtual item with id " + itemId);
			}
			return item;
		}
	}

	// PlayerPrefs keys: "soomla.balance.<itemId>" (int), "soomla.equipped.<itemId>" (1 = equipped).
	public static class StoreInventory
	{
		private const string BalanceKey = "soomla.balance.";
		private const string EquippedKey = "soomla.equipped.";

		public static int GetItemBalance(string itemId)
		{
			// Any id, even an unknown one, reads as 0 when nothing is stored, where Soomla throws
			// for an unknown item.
			return PlayerPrefs.GetInt(BalanceKey + itemId);
		}

		public static void GiveItem(string itemId, int amount)
		{
			ChangeBalance(itemId, amount);
		}

		public static void TakeItem(string itemId, int amount)
		{
			ChangeBalance(itemId, -amount);
		}

		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (item != null)
			{
				item.PurchaseType.Buy(item, string.Empty);
			}
		}

		public static void EquipVirtualGood(string goodItemId)
		{
			EquippableVG good = StoreInfo.GetItemByItemId(goodItemId) as EquippableVG;
			if (good == null || GetItemBalance(goodItemId) <= 0)
			{
				// A missing good or a zero balance only logs here, unlike Soomla, which throws,
				// for example NotEnoughGoodsException when none is owned.
				Debug.LogError("SoomlaStore: cannot equip " + goodItemId);
				return;
			}
			foreach (VirtualCategory category in StoreInfo.Categories)
			{
				if (category.GoodItemIds.Contains(goodItemId))
				{
					foreach (string otherId in category.GoodItemIds)
					{
						PlayerPrefs.SetInt(EquippedKey + otherId, 0);
					}
				}
			}
			PlayerPrefs.SetInt(EquippedKey + goodItemId, 1);
			if (StoreEvents.OnGoodEquipped != null)
			{
				StoreEvents.OnGoodEquipped(good);
			}
		}

		private static void ChangeBalance(string itemId, int amount)
		{
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null)
			{
				ChangeBalance(pack.CurrencyItemId, pack.CurrencyAmount * amount);
				return;
			}
			if (item == null)
			{
				return;
			}
			int old = GetItemBalance(itemId);
			int balance = System.Math.Max(0, old + amount);
			PlayerPrefs.SetInt(BalanceKey + itemId, balance);
			VirtualCurrency currency = item as VirtualCurrency;
			VirtualGood good = item as VirtualGood;
			if (currency != null && StoreEvents.OnCurrencyBalanceChanged != null)
			{
				StoreEvents.OnCurrencyBalanceChanged(currency, balance, balance - old);
			}
			else if (good != null && StoreEvents.OnGoodBalanceChanged != null)
			{
				StoreEvents.OnGoodBalanceChanged(good, balance, balance - old);
			}
		}
	}
}
