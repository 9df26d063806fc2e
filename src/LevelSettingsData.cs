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
}
