// Stand-in for Soomla Store: the virtual items, purchase types and the IStoreAssets the game declares its economy with.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string Name { get; private set; }
		public string Description { get; private set; }
		public string ID { get; private set; }

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ID = itemId;
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType { get; private set; }

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}

		public bool CanAfford()
		{
			return PurchaseType.CanAfford();
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}

		public int GetBalance()
		{
			return StoreInventory.GetItemBalance(ID);
		}
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class EquippableVG : VirtualGood
	{
		// CATEGORY: equipping this good unequips the other goods of its categories.
		public enum EquippingModel
		{
			/// <summary>
			/// Only the category model exists here; Soomla's EquippableVG also offers LOCAL and
			/// GLOBAL.
			/// </summary>
			CATEGORY
		}

		/// <summary>
		/// The model is only kept here, and StoreInventory always unequips by category, whereas
		/// Soomla equips according to the model.
		/// </summary>
		internal EquippingModel Equipping { get; private set; }

		public EquippableVG(EquippingModel equippingModel, string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			Equipping = equippingModel;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId)
			: base(name, description, itemId)
		{
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		internal int CurrencyAmount { get; private set; }
		internal string CurrencyItemId { get; private set; }

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public class VirtualCategory
	{
		public string Name { get; private set; }
		public List<string> GoodItemIds { get; private set; }

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	public abstract class PurchaseType
	{
		public abstract string GetPrice();
		internal abstract bool CanAfford();
		internal abstract void Buy(PurchasableVirtualItem item, string payload);
	}

	// Real money: there is no market here, so every purchase comes back cancelled and nothing is given.
	public class PurchaseWithMarket : PurchaseType
	{
		internal string ProductId { get; private set; }
		internal double Price { get; private set; }

		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}

		public override string GetPrice()
		{
			return Price.ToString(CultureInfo.InvariantCulture);
		}

		internal override bool CanAfford()
		{
			return true;
		}

		internal override void Buy(PurchasableVirtualItem item, string payload)
		{
			Debug.Log("SoomlaStore: market purchase of " + ProductId + " cancelled (no market)");
			if (StoreEvents.OnMarketPurchaseCancelled != null)
			{
				StoreEvents.OnMarketPurchaseCancelled(item);
			}
		}
	}

	// Paid in a virtual currency (or any virtual item): takes the price, gives one of the item.
	public class PurchaseWithVirtualItem : PurchaseType
	{
		internal string TargetItemId { get; private set; }
		internal int Amount { get; private set; }

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}

		public override string GetPrice()
		{
			return Amount.ToString();
		}

		internal override bool CanAfford()
		{
			return StoreInventory.GetItemBalance(TargetItemId) >= Amount;
		}

		internal override void Buy(PurchasableVirtualItem item, string payload)
		{
			if (!CanAfford())
			{
				throw new InsufficientFundsException(TargetItemId);
			}
			StoreInventory.TakeItem(TargetItemId, Amount);
			StoreInventory.GiveItem(item.ID, 1);
			if (StoreEvents.OnItemPurchased != null)
			{
				StoreEvents.OnItemPurchased(item, payload);
			}
		}
	}

	public class InsufficientFundsException : System.Exception
	{
		public InsufficientFundsException(string itemId)
			: base("Not enough " + itemId + " to pay for the purchase")
		{
		}
	}
}
