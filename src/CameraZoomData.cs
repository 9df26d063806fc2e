/*
 * Holds the minimum, maximum and initial camera zoom, each read from an XML attribute.
 */
using System.Xml.Serialization;

public struct CameraZoomData
{
    [XmlAttribute("min")]
    public float Min;
    [XmlAttribute("max")]
    public float Max;
    [XmlAttribute("initial")]
    public float Initial;
}
