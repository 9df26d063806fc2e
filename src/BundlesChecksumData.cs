using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The list of the game's asset bundles (the bundles XML file).
/// </summary>
[XmlRoot("bundles")]
public class BundlesChecksumData
{
	[XmlElement("bundle")]
	public List<BundleChecksumEntry> BundlesList = new List<BundleChecksumEntry>();
}
