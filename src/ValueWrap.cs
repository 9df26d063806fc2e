using System.Xml.Serialization;

/// <summary>
/// A saved value in its own element, so a missing element (null) can be told apart from a saved
/// default value.
/// </summary>
public class ValueWrap<T>
{
	[XmlAttribute("value")]
	public T Value;
}
