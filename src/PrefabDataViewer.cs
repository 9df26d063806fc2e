using System.Xml.Serialization;

/// <summary>
/// Names of the game's prefab and asset bundles, read from Resources/Data/prefabs.xml.
/// </summary>
[XmlRoot("prefabs")]
public class PrefabDataViewer
{
	[XmlAttribute("musicBundle")] public string MusicBundle;

	public string GetMusicBundleName()
	{
		return MusicBundle;
	}
}
