using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The inventory's pages, read from Resources/Data/inventoryLayout.xml: each page has a tab sprite
/// and groups of item entries.
/// </summary>
[XmlRoot("inventoryLayout")]
public class InventoryLayoutData
{
	[XmlElement("page")]
	public List<InventoryPageData> Pages = new List<InventoryPageData>();
}

public class InventoryPageData
{
	[XmlAttribute("tab")] public string TabSpriteName;
	[XmlElement("group")] public List<InventoryGroupData> Groups = new List<InventoryGroupData>();
}

public class InventoryGroupData
{
	[XmlAttribute("name")] public string GroupName;
	[XmlElement("entry")] public List<InventoryEntryData> Entries = new List<InventoryEntryData>();
}

public class InventoryEntryData
{
	[XmlAttribute("uid")] public string Uid;
}
