using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The campaigns that ship with the game and their levels, read from Resources/Data/campaigns.xml.
/// </summary>
[XmlRoot("campaigns")]
public class EmbeddedCreationsViewer
{
	public class Campaign
	{
		[XmlAttribute("uid")] public string UID;
		[XmlElement("level")] public string[] Levels;
	}

	[XmlElement("campaign")]
	public List<Campaign> Campaigns = new List<Campaign>();

	/// <summary>Null for an unknown campaign.</summary>
	public string[] GetCampaignLevels(string campaignUID)
	{
		Campaign campaign = Campaigns.Find(c => c.UID == campaignUID);
		return campaign != null ? campaign.Levels : null;
	}

	/// <summary>Null for an index past the campaigns.</summary>
	public string GetCampaignUIdFromIndex(int index)
	{
		return index >= 0 && index < Campaigns.Count ? Campaigns[index].UID : null;
	}
}
