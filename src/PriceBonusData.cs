using System.Xml.Serialization;

/// <summary>
/// One economy entry: what it costs or gives in soft and hard currency, and its texts.
/// </summary>
public class PriceBonusData
{
	[XmlAttribute("uid")]
	public string UID;
	[XmlAttribute("icon")]
	public string Icon;
	[XmlAttribute("name")]
	public string Name;
	[XmlAttribute("desc")]
	public string Desc;
	/// <summary>A number whose meaning depends on the list, e.g. a character's lives or a
	/// promotion's hours.</summary>
	[XmlAttribute("tag")]
	public int TagAsInt;
	[XmlAttribute("soft")]
	public int Soft;
	[XmlAttribute("hard")]
	public int Hard;
}
