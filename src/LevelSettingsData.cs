using System.Xml.Serialization;

/// <summary>
/// What a kind of level shows and does.
/// </summary>
public class LevelSettingsData
{
	[XmlAttribute("scene")] public SceneManager.ESceneTypeExtended Scene;
	[XmlAttribute("autoRecord")] public bool AutoRecord;
	[XmlAttribute("showTerrainPage")] public bool ShowTerrainPage;
	[XmlAttribute("showUndoButton")] public bool ShowUndoButton;
	[XmlAttribute("showTerrainButton")] public bool ShowTerrainButton;
	/// <summary>Items and terrain used in the level come out of the player's stock.</summary>
	[XmlAttribute("itemsLimited")] public bool ItemsLimited;
	/// <summary>How many terrain blocks the level allows; 0 means no terrain.</summary>
	[XmlAttribute("terrainLimit")] public int TerrainLimit;
}
