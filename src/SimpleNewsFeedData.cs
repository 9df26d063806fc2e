using System.Xml.Serialization;

/// <summary>
/// A news entry with a title and a text.
/// </summary>
public class SimpleNewsFeedData : BaseNewsFeedData
{
	[XmlAttribute("title")]
	public string Title;
	[XmlAttribute("text")]
	public string Text;
}
