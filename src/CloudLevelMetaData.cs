using System.Xml.Serialization;

/// <summary>
/// What the server and the content storage keep about a level besides its data.
/// </summary>
[XmlRoot("meta")]
public class CloudLevelMetaData
{
	[XmlAttribute("name")] public string Name = string.Empty;
	/// <summary>The creator's name; empty for a guest.</summary>
	[XmlAttribute("owner")] public string Owner = string.Empty;
}
