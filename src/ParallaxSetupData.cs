/*
 * Holds the top sky color, bottom sky color and ground color, each read from its own XML element.
 */
using System.Xml.Serialization;
using UnityEngine;

public struct ParallaxSetupData {
	[XmlElement("skyColorTop")]
	public ColorDataRGBA SkyColorTop;

	[XmlElement("skyColorBottom")]
	public ColorDataRGBA SkyColorBottom;

	[XmlElement("groundColor")]
	public ColorDataRGBA GroundColor;
}
