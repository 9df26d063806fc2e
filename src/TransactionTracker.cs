/*
 * Builds purchase records and passes them to subscribers through two events. There are two kinds
 * of record: Google Play in-app purchases, and shop purchases paid in virtual currency.
 * TransactionInApp takes a Google purchase and its SKU info and records the real price, the player
 * level and the products received. TransactionInternal records an economy price entry, plus the
 * soft and hard currency spent after discounts. Received products come from sorting a UID into an
 * item type, then choosing item entries or currency amounts. Initialize subscribes
 * ChartboostLogTransaction to the in-app event.
 */
using System;
using System.Collections.Generic;
using Prime31;

public class TransactionTracker
{
	/// <summary>
	/// Holds what a transaction grants or spends: a list of items plus optional soft and hard
	/// currency, which stay null unless a branch assigns them.
	/// </summary>
	public class Products
	{
		public List<Item> ItemTransaction;
		public VirtualCurrency HardCurrency;
		public VirtualCurrency SoftCurrency;
		
		public Products()
		{
			ItemTransaction = new List<Item>();
			HardCurrency = null;
			SoftCurrency = null;
		}
	}

	public abstract class BaseTransaction
	{
		public Products ProductsReceived { get; protected set; }
		public string ProductId { get; protected set; }
		public string TransactionName { get; protected set; }
		public string TransactionType { get; protected set; }
		public int UserLevel { get; protected set; }

		protected BaseTransaction()
		{
		}
	}

	public class VirtualCurrency
	{
		public enum EVirtualCurrencyType
		{
			CURRENCY_SOFT = 0,
			CURRENCY_HARD
		}

		public EVirtualCurrencyType Type;
		public Int32 Amount;
		public String Name;

		/// <summary>
		/// Name follows the type: hard currency is "Gemstones" and soft is "Coins". Both enum
		/// values are handled, so only a value cast from outside the enum leaves Name null.
		/// </summary>
		public VirtualCurrency(EVirtualCurrencyType type, Int32 amount)
		{
			Amount = amount;
			Type = type;
			switch (type)
			{
				case EVirtualCurrencyType.CURRENCY_HARD:
					Name = "Gemstones"; 
					break;
				case EVirtualCurrencyType.CURRENCY_SOFT:
					Name = "Coins";
					break;
			}
		}
	}

	public class RealCurrency
	{
		public float Amount;
		public string Type;

		public RealCurrency(float amount, string currencyType)
		{
			Amount = amount;
			Type = currencyType;
		}
	}

	/// <summary>
	/// A struct, so each Item added to a list is stored as a copy.
	/// </summary>
	public struct Item
	{
		public enum EItemType
		{
			AVATAR = 0,
			THEME,
			PREFAB,
			ITEM,
			IAP_CLICK,
			IAP_SUCCESS,
			TERRAIN,
			PROFILE_BACKGROUND,
			PROFILE_DECOR,
			ENERGY,
			SLOT,
			PARALLAX,
			PROMOTION,
			CONSUMABLE,
			OTHER,
			CURRENCY,
			LOOT_BOX
		}

		public EItemType ItemType;
		public Int32 ItemAmount;
		public string ItemName;

		public Item(EItemType type, Int32 amount, string name)
		{
			ItemType = type;
			ItemAmount = amount;
			ItemName = name;
		}
	}

	public class TransactionInApp : BaseTransaction
	{
		public RealCurrency RealCurrency { get; private set; }
		public string TransactionServer { get; private set; }
		public string TransactionReceipt { get; private set; }
		public string ProductDesc { get; private set; }
		public string ProductTitle { get; private set; }
		public string TransactionId { get; private set; }
		public string Payload { get; private set; }

		public TransactionInApp(GooglePurchase purchase, GoogleSkuInfo product)
		{
			// TransactionName and ProductTitle both take the SKU title; the raw purchase JSON and
			// its signature are kept as payload and receipt.
			TransactionName = product.title;
			TransactionId = purchase.orderId;
			ProductId = purchase.productId;
			ProductDesc = product.description;
			ProductTitle = product.title;
			Payload = purchase.originalJson;
			TransactionReceipt = purchase.signature;

			TransactionServer = "GOOGLE";
			TransactionType = "PURCHASE";
			
			// Reads the player level when the record is built, not when it is reported.
			UserLevel = Singleton.DataManager.ProfileManager.Viewer.GetCurrentLevel();

			// Google gives prices in millionths of the currency unit, so 1990000 micros becomes
			// 1.99f.
			float Amount = product.priceAmountMicros / 1000000.0f;
			RealCurrency = new RealCurrency(Amount, product.priceCurrencyCode);
			
			// The granted products come from the economy entry matching the store product id. They
			// are resolved the same way ResolveProductsFromPBD handles any entry.
			PriceBonusData pbd = Singleton.DataViewer.EconomyData.GetPriceBonusDataForInAppWithInAppID(product.productId);
			ProductsReceived = TransactionTracker.ResolveProductsFromPBD(pbd);
		}
	}

	public class TransactionInternal : BaseTransaction
	{
		public Products ProductsSpend
		{
			get;
			private set;
		}

		public TransactionInternal(PriceBonusData purchasedItem, float softDiscount, float hardDiscount, Item.EItemType itemType)
		{
			// Both costs are computed before anything else, using the economy's discount helper
			// with the per-currency discount given by the caller.
			int softUSed = Singleton.DataViewer.EconomyData.GetCurrencyAfterDiscount(purchasedItem.Soft, softDiscount);
			int hardUsed = Singleton.DataViewer.EconomyData.GetCurrencyAfterDiscount(purchasedItem.Hard, hardDiscount);

			ProductId = purchasedItem.UID;
			ProductsReceived = new Products();
			ProductsSpend = new Products();


			ProductId = purchasedItem.UID;
			TransactionName = purchasedItem.UID;
			TransactionType = "PURCHASE";
			UserLevel = Singleton.DataManager.ProfileManager.Viewer.GetCurrentLevel();


			// The branch is chosen from the caller's itemType, not from the UID. A theme yields
			// two items: the theme named by Desc and a parallax named by UID.
			if (itemType == Item.EItemType.THEME)
			{
				ProductsReceived.ItemTransaction.Add(new Item(Item.EItemType.THEME, 1, purchasedItem.Desc));
				ProductsReceived.ItemTransaction.Add(new Item(Item.EItemType.PARALLAX, 1, purchasedItem.UID));
			}
			else
			{
				// Consumables use the quantity ConsumableManager reports for this UID, not a fixed
				// 1.
				if (itemType == Item.EItemType.CONSUMABLE)
					ProductsReceived.ItemTransaction.Add(new Item(itemType, Singleton.ConsumableManager.GetConsumableQuantity(purchasedItem.UID), purchasedItem.UID));
				else
				{
					if (itemType == Item.EItemType.CURRENCY)
					{
						// Currency bundles look up the bonus entry again by UID; a zero soft or
						// hard amount leaves that currency null.
						PriceBonusData bonusCurrency = Singleton.DataManager.Economy.Bonuses.GetPriceBonusDataWithUID(purchasedItem.UID);

						if (bonusCurrency.Soft != 0)
							ProductsReceived.SoftCurrency = new VirtualCurrency(VirtualCurrency.EVirtualCurrencyType.CURRENCY_SOFT, bonusCurrency.Soft);

						if (bonusCurrency.Hard != 0)
							ProductsReceived.HardCurrency = new VirtualCurrency(VirtualCurrency.EVirtualCurrencyType.CURRENCY_HARD, bonusCurrency.Hard);
					}
					else
					{
						ProductsReceived.ItemTransaction.Add(new Item(itemType, 1, purchasedItem.UID));
					}
				}


			}

			// Spend is always recorded for both currencies, even when an amount is zero.
			ProductsSpend.SoftCurrency = new VirtualCurrency(VirtualCurrency.EVirtualCurrencyType.CURRENCY_SOFT, softUSed);
			ProductsSpend.HardCurrency = new VirtualCurrency(VirtualCurrency.EVirtualCurrencyType.CURRENCY_HARD, hardUsed);
		}
	}


	/// <summary>
	/// Called when transaction IN APP completes.
	/// </summary>
	public event TransactionInAppCompleteDelegate OnTransactionInAppComplete = (a => {});
	public delegate void TransactionInAppCompleteDelegate(TransactionInApp transactionInfo);


	/// <summary>
	/// Called when transaction INTERNAL completes.
	/// </summary>
	public event TransactionInternalCompleteDelegate OnTransactionInternalComplete = (a => {});
	public delegate void TransactionInternalCompleteDelegate(TransactionInternal transactionInfo);

	/// <summary>
	/// __TRANSACTION_TYPE_COUNT equals 5, the number of values before it, so it can serve as a
	/// count.
	/// </summary>
	public enum ETransactionType
	{
		SALE = 0,
		IN_APP_PURCHASE,
		IN_GAME_PURCHASE,
		TRADE,
		BONUS,
		__TRANSACTION_TYPE_COUNT
	};


	public void ChartboostLogTransaction(TransactionInApp transaction)
	{
	}

	public void Initialize()
	{
		// Each call adds another subscription, so calling Initialize twice makes the handler run
		// twice per event.
		OnTransactionInAppComplete += ChartboostLogTransaction;
	}

	void CallOnTransactionInAppComplete(TransactionInApp newTransaction)
	{
		// Invoked without a null check because the event field starts with a no-op handler.
		OnTransactionInAppComplete(newTransaction);
	}

	void CallOnTransactionInternalComplete(TransactionInternal newTransaction)
	{
		OnTransactionInternalComplete(newTransaction);
	}


	public void InAppTraceTransaction(TransactionInApp newTransaction)
	{
		// Purchases replayed during a restore are not reported, and a null transaction is ignored.
		if (Singleton.InAppManager.Restoring)
			return;
		
		if (newTransaction != null)
		{
			CallOnTransactionInAppComplete(newTransaction);
		}
	}

	/// <summary>
	/// Builds the record and raises the internal event synchronously, so handlers run before this
	/// method returns.
	/// </summary>
	public void ShoppingMallTraceTransaction(PriceBonusData purchasedItem, float softDiscount, float hardDiscount, Item.EItemType itemType)
	{
		TransactionInternal newTransaction = new TransactionInternal(purchasedItem, softDiscount, hardDiscount, itemType);
		CallOnTransactionInternalComplete(newTransaction);

	}

	/// <summary>
	/// Checks run in order and the first match wins. For example, a UID starting with "bg" is
	/// PROFILE_BACKGROUND even if the decor table lists it, and "character_x" is AVATAR only when
	/// no decor entry matches. Anything unmatched becomes OTHER.
	/// </summary>
	public static Item.EItemType ResolveItemTypeFromUID(string preciousStuffUID)
	{
		if (preciousStuffUID.StartsWith("bg"))
			return Item.EItemType.PROFILE_BACKGROUND;

		if (Singleton.DataManager.Economy.ProfileDecorPrices.GetPriceBonusDataWithUID(preciousStuffUID) != null)
			return Item.EItemType.PROFILE_DECOR;

		if (preciousStuffUID.StartsWith("character"))
			return Item.EItemType.AVATAR;

		if (preciousStuffUID.StartsWith("pax"))
			return Item.EItemType.PARALLAX;

		if (Singleton.DataManager.Economy.LevelPrefabPrices.GetPriceBonusDataWithUID(preciousStuffUID) != null)
			return Item.EItemType.PREFAB;
	
		if (Singleton.DataManager.Economy.ItemPrices.GetPriceBonusDataWithUID(preciousStuffUID) != null)
			return Item.EItemType.ITEM;

		if (Singleton.DataManager.Economy.TerrainPrices.GetPriceBonusDataWithUID(preciousStuffUID) != null)
			return Item.EItemType.TERRAIN;

		if (Singleton.DataManager.Economy.Bonuses.GetPriceBonusDataWithUID(preciousStuffUID) != null)
			return Item.EItemType.CURRENCY;

		if (Singleton.DataManager.Economy.ConsumablePrices.GetPriceBonusDataWithUID(preciousStuffUID) != null)
			return Item.EItemType.CONSUMABLE;

		return Item.EItemType.OTHER;
	}

	/// <summary>
	/// Follows the same branches as TransactionInternal, but takes the item type from
	/// ResolveItemTypeFromUID instead of from the caller.
	/// </summary>
	public static TransactionTracker.Products ResolveProductsFromPBD(PriceBonusData preciousStuff)
	{	
		TransactionTracker.Products products = new Products(); 
		TransactionTracker.Item.EItemType itemType = TransactionTracker.ResolveItemTypeFromUID(preciousStuff.UID);
		
		if (itemType == Item.EItemType.THEME)
		{
			products.ItemTransaction.Add(new Item(Item.EItemType.THEME, 1, preciousStuff.Desc));
			products.ItemTransaction.Add(new Item(Item.EItemType.PARALLAX, 1, preciousStuff.UID));
		}
		else if(itemType == Item.EItemType.CONSUMABLE)
			products.ItemTransaction.Add(new Item(itemType, Singleton.ConsumableManager.GetConsumableQuantity(preciousStuff.UID), preciousStuff.UID));
		else if(itemType == Item.EItemType.CURRENCY)
		{
			// This lookup is non-null here, because a CURRENCY result means the same Bonuses
			// lookup already succeeded during classification.
			PriceBonusData bonusCurrency = Singleton.DataManager.Economy.Bonuses.GetPriceBonusDataWithUID(preciousStuff.UID);
			
			if (bonusCurrency.Soft != 0)
				products.SoftCurrency = new VirtualCurrency(VirtualCurrency.EVirtualCurrencyType.CURRENCY_SOFT, bonusCurrency.Soft);
			
			if (bonusCurrency.Hard != 0)
				products.HardCurrency = new VirtualCurrency(VirtualCurrency.EVirtualCurrencyType.CURRENCY_HARD, bonusCurrency.Hard);
		}
		else
			products.ItemTransaction.Add(new Item(itemType, 1, preciousStuff.UID));
		
		// Returns a new Products on every call. Items default to an amount of 1 unless the entry
		// is a consumable.
		return products;
	}
}
