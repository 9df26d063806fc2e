/// <summary>
/// Consumables: what one purchase of each gives.
/// </summary>
public class ConsumableManager
{
	/// <summary>The units one purchase gives (the consumable's tag); 0 for an unknown one.</summary>
	public int GetConsumableQuantity(string uid)
	{
		PriceBonusData consumable = Singleton.DataManager.Economy.ConsumablePrices.GetPriceBonusDataWithUID(uid);
		return consumable != null ? consumable.TagAsInt : 0;
	}
}
