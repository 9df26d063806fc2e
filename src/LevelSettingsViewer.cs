using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The settings of each kind of level, read from Resources/Data/levelSettings.xml.
/// </summary>
[XmlRoot("levelSettings")]
public class LevelSettingsViewer
{
	[XmlElement("level")]
	public List<LevelSettingsData> Levels = new List<LevelSettingsData>();

	/// <summary>The settings of the current scene; the first entry for a scene the list lacks.</summary>
	public LevelSettingsData Get
	{
		get
		{
			SceneManager.ESceneTypeExtended scene = Singleton.SceneManager.GetSceneTypeExtended();
			return Levels.Find(l => l.Scene == scene) ?? Levels[0];
		}
	}
}
