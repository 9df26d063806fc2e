using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Loot boxes and what they can hold, read from Resources/Data/lootBoxes.xml.
/// </summary>
public class LootManager
{
	public class LootBoxCombinedData
	{
		public enum LootCategory
		{
			ITEM,
			TERRAIN,
			SOFT,
			HARD
		}

		public class Loot
		{
			[XmlAttribute("type")] public LootCategory Type;
			[XmlAttribute("uid")] public string UID;
		}

		[XmlAttribute("uid")] public string UID;
		[XmlElement("loot")] public List<Loot> Loots = new List<Loot>();
	}

	[XmlRoot("lootBoxes")]
	public class LootBoxesData
	{
		[XmlElement("lootBox")] public List<LootBoxCombinedData> Boxes = new List<LootBoxCombinedData>();
	}

	private readonly LootBoxesData _data;

	public LootManager()
	{
		_data = DataManager.LoadXml<LootBoxesData>("Data/lootBoxes");
	}

	/// <summary>The first loot box that can hold the priced thing, or null.</summary>
	public LootBoxCombinedData GetLootBoxCombinedDataFromPriceBonusData(PriceBonusData data)
	{
		return _data.Boxes.Find(box => box.Loots.Exists(loot => loot.UID == data.UID));
	}
}
