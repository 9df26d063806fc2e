/*
 * This class is itself the XmlSerializer root for the economy file. Each price list is a
 * PriceBonusDataContainer bound to one child element of the economy element. The class has no
 * loading code of its own, and an element absent from the file leaves its field null.
 */
using System.Xml.Serialization;

/// <summary>
/// The economy's price lists, read from Resources/Data/economy.xml.
/// </summary>
[XmlRoot("economy")]
public class EconomyDataManager
{
	[XmlElement("profileBackgrounds")] public PriceBonusDataContainer ProfileBackgroundPrices;
	[XmlElement("profileDecors")] public PriceBonusDataContainer ProfileDecorPrices;
	[XmlElement("promotions")] public PriceBonusDataContainer PromotionPrices;
	[XmlElement("characters")] public PriceBonusDataContainer CharacterPrices;
	[XmlElement("uniqueMessages")] public PriceBonusDataContainer UniqueMessages;
	[XmlElement("bonuses")] public PriceBonusDataContainer Bonuses;
	[XmlElement("levelPrefabs")] public PriceBonusDataContainer LevelPrefabPrices;
	[XmlElement("items")] public PriceBonusDataContainer ItemPrices;
	[XmlElement("terrains")] public PriceBonusDataContainer TerrainPrices;
	[XmlElement("consumables")] public PriceBonusDataContainer ConsumablePrices;
}
