/// <summary>
/// Questions about the economy's price lists.
/// </summary>
public class EconomyDataViewer
{
	/// <summary>An in-app purchase that can be bought again is one the consumables list holds.</summary>
	public bool IsThisInAppConsumableWithUID(string uid)
	{
		return Singleton.DataManager.Economy.ConsumablePrices.GetPriceBonusDataWithUID(uid) != null;
	}

	/// <summary>
	/// The economy entry a store product gives: a currency bonus or a consumable whose UID is the
	/// store's product id; null for an unknown product.
	/// </summary>
	public PriceBonusData GetPriceBonusDataForInAppWithInAppID(string storeProductId)
	{
		return Singleton.DataManager.Economy.Bonuses.GetPriceBonusDataWithUID(storeProductId)
			?? Singleton.DataManager.Economy.ConsumablePrices.GetPriceBonusDataWithUID(storeProductId);
	}

	/// <summary>The price less the discount (a fraction, 0.25 for a quarter off), rounded to the
	/// nearest whole amount.</summary>
	public int GetCurrencyAfterDiscount(int price, float discount)
	{
		return (int)System.Math.Round(price * (1f - discount), System.MidpointRounding.AwayFromZero);
	}

	/// <summary>The economy UID of a terrain type, e.g. "terrainGround".</summary>
	public string ResolveTerrainTypeToEconomyUID(GridTerrainBlockData.TerrainType type)
	{
		string name = type.ToString();
		return "terrain" + name.Substring(0, 1) + name.Substring(1).ToLowerInvariant();
	}

	/// <summary>How many hours a promotion lasts (its tag), 0 for an unknown one.</summary>
	public int GetPromotionTime(string promotionUID)
	{
		PriceBonusData promotion = Singleton.DataManager.Economy.PromotionPrices.GetPriceBonusDataWithUID(promotionUID);
		return promotion != null ? promotion.TagAsInt : 0;
	}
}
