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

	/// <summary>How many hours a promotion lasts (its tag), 0 for an unknown one.</summary>
	public int GetPromotionTime(string promotionUID)
	{
		PriceBonusData promotion = Singleton.DataManager.Economy.PromotionPrices.GetPriceBonusDataWithUID(promotionUID);
		return promotion != null ? promotion.TagAsInt : 0;
	}
}
