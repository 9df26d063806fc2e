using System.Xml.Serialization;

/// <summary>
/// A colour as XML attributes, components from 0 to 1.
/// </summary>
public struct ColorDataRGBA
{
	[XmlAttribute("r")] public float R;
	[XmlAttribute("g")] public float G;
	[XmlAttribute("b")] public float B;
	[XmlAttribute("a")] public float A;
}
