/*
 * Reads the configuration XML once, when a ConfigDataManager is constructed, by passing the path
 * Data/config to DataManager.LoadXml, and keeps the result as Viewer. The nested viewer is both
 * the XmlSerializer target and the read API. Each public field is bound to one child element of
 * the config root, and each getter returns its field as read, with no defaults or checks of its
 * own.
 */
using System.Xml.Serialization;

/// <summary>
/// The game's configuration, read from Resources/Data/config.xml.
/// </summary>
public class ConfigDataManager
{
	/// <summary>
	/// XmlSerializer fills the fields by element name. An element absent from the file leaves its
	/// field at the type default: a number reads 0, a flag false and a sale null.
	/// </summary>
	[XmlRoot("config")]
	public class ConfigDataViewer
	{
		[XmlElement("commentsAllowedFromLevel")] public int CommentsAllowedFromLevel;
		[XmlElement("firstSale")] public SaleConfigData FirstSale;
		[XmlElement("nextSale")] public SaleConfigData NextSale;
		[XmlElement("minutesBetweenSalesInEdit")] public int MinutesBetweenSalesInEdit;
		[XmlElement("minutesBetweenSalesInMenuThemes")] public int MinutesBetweenSalesInMenuThemes;
		[XmlElement("sessionsBetweenSalesInEdit")] public int SessionsBetweenSalesInEdit;
		[XmlElement("sessionsBetweenSalesInMenuThemes")] public int SessionsBetweenSalesInMenuThemes;
		[XmlElement("daysOfTemporarySkipAds")] public int DaysOfTemporarySkipAds;
		[XmlElement("deltaDNAEnabled")] public bool DeltaDNAEnabled;

		public int GetCommentsAllowedFromLevel() { return CommentsAllowedFromLevel; }
		public SaleConfigData GetFirstSaleData() { return FirstSale; }
		public SaleConfigData GetNextSaleData() { return NextSale; }
		public int GetTimeBetweenSalesInEdit() { return MinutesBetweenSalesInEdit; }
		public int GetTimeBetweenSalesInMenuThemes() { return MinutesBetweenSalesInMenuThemes; }
		public int GetSessionsBetweenSalesInEdit() { return SessionsBetweenSalesInEdit; }
		public int GetSessionsBetweenSalesInMenuThemes() { return SessionsBetweenSalesInMenuThemes; }
		public int GetDaysOfTemporarySkipAds() { return DaysOfTemporarySkipAds; }
		public bool IsDeltaDNAEnabled() { return DeltaDNAEnabled; }
	}

	public ConfigDataViewer Viewer { get; private set; }

	public ConfigDataManager()
	{
		// Viewer is assigned only here, so it keeps the values read at construction for the life
		// of this manager.
		Viewer = DataManager.LoadXml<ConfigDataViewer>("Data/config");
	}
}
