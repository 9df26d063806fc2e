using System.Xml.Serialization;

/// <summary>
/// One variant of a random sound group and how often it is picked.
/// </summary>
public class RandomSoundData
{
	[XmlAttribute("uid")] public string uid;
	[XmlAttribute("frequency")] public int frequency;
}
