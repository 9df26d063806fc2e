using System.Xml.Serialization;

/// <summary>
/// One entry of the profile's news box.
/// </summary>
public class BaseNewsFeedData
{
	[XmlAttribute("uid")]
	public int UID;
}
