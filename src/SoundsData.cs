using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The game's sounds, random sound groups and music tracks, read from Resources/Data/sounds.xml.
/// Paths are Resources paths without extension.
/// </summary>
[XmlRoot("sounds")]
public class SoundsData
{
	public class Entry
	{
		[XmlAttribute("uid")] public string UID;
		[XmlAttribute("path")] public string Path;
	}

	public class RandomGroup
	{
		[XmlAttribute("uid")] public string UID;
		[XmlElement("variant")] public List<RandomSoundData> Variants;
	}

	[XmlElement("sound")] public List<Entry> Sounds = new List<Entry>();
	[XmlElement("random")] public List<RandomGroup> RandomGroups = new List<RandomGroup>();
	[XmlElement("track")] public List<Entry> Tracks = new List<Entry>();
}
