using System;

/// <summary>
/// How many of each item and terrain the player has (the profile's quantities) and whether the
/// current level counts them at all (its limiter).
/// </summary>
public class ItemQuantityManager
{
	public enum ItemLimiterKillSwitch
	{
		ITEMS_LIMITED,
		ITEMS_UNLIMITED
	}

	public event Action<string, int> OnItemQuantityChange;

	public ItemLimiterKillSwitch GetItemLimiterState()
	{
		return Singleton.DataViewer.LevelSettings.Get.ItemsLimited ? ItemLimiterKillSwitch.ITEMS_LIMITED : ItemLimiterKillSwitch.ITEMS_UNLIMITED;
	}

	/// <summary>An item the economy does not sell is never counted.</summary>
	public bool IsItemUnlimited(string uid)
	{
		return Singleton.DataManager.Economy.ItemPrices.GetPriceBonusDataWithUID(uid) == null;
	}

	public int GetItemQuantity(string uid)
	{
		return Singleton.DataManager.ProfileManager.Viewer.GetItemQuantity(uid);
	}

	public int GetTerrainQuantity(string economyUid)
	{
		return Singleton.DataManager.ProfileManager.Viewer.GetTerrainQuantity(economyUid);
	}

	public int GetTerrainQuantity(GridTerrainBlockData.TerrainType type)
	{
		return GetTerrainQuantity(Singleton.DataViewer.EconomyData.ResolveTerrainTypeToEconomyUID(type));
	}

	public bool CanIUseThatItem(string uid)
	{
		return GetItemLimiterState() == ItemLimiterKillSwitch.ITEMS_UNLIMITED || IsItemUnlimited(uid) || GetItemQuantity(uid) > 0;
	}

	public bool CanIUseThatTerrain(string economyUid)
	{
		return GetItemLimiterState() == ItemLimiterKillSwitch.ITEMS_UNLIMITED || GetTerrainQuantity(economyUid) > 0;
	}

	/// <summary>Adds (or with a negative change, takes) items and tells the listeners.</summary>
	public void ChangeItemQuantity(string uid, int change)
	{
		if (change > 0)
		{
			Singleton.DataManager.ProfileManager.Writer.AddItemQuantity(uid, change);
		}
		else
		{
			Singleton.DataManager.ProfileManager.Writer.SubstractItemQuantity(uid, -change);
		}
		Notify(uid, GetItemQuantity(uid));
	}

	private void Notify(string uid, int quantity)
	{
		if (OnItemQuantityChange != null)
		{
			OnItemQuantityChange(uid, quantity);
		}
	}
}
