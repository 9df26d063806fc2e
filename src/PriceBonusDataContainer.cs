using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One price list of the economy.
/// </summary>
public class PriceBonusDataContainer
{
	[XmlElement("price")]
	public List<PriceBonusData> PriceBonusDataList = new List<PriceBonusData>();

	/// <summary>Null when the list holds no entry with that UID.</summary>
	public PriceBonusData GetPriceBonusDataWithUID(string uid)
	{
		return PriceBonusDataList.Find(p => p.UID == uid);
	}
}
