using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// What this version of the game brings new, read from Resources/Data/badges.xml; new things get a
/// badge until the player has seen them.
/// </summary>
[XmlRoot("badges")]
public class BadgesViewer
{
	[XmlElement("new")] public List<string> NewUIDs = new List<string>();

	/// <summary>False for no price entry.</summary>
	public bool IsPurchaseNew(PriceBonusData data)
	{
		return data != null && NewUIDs.Contains(data.UID);
	}
}
