using System.Xml.Serialization;

/// <summary>
/// One asset bundle of the game.
/// </summary>
public class BundleChecksumEntry
{
	[XmlAttribute("file")] public string File;
	/// <summary>Embedded bundles ship with the game and are never downloaded.</summary>
	[XmlAttribute("embedded")] public bool IsEmbedded;
	/// <summary>"hd" for bundles only devices with HD assets download.</summary>
	[XmlAttribute("type")] public string BundleType;
}
