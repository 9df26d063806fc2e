using System.Xml.Serialization;

/// <summary>
/// What the game knows of the device it runs on, read from Resources/Data/device.xml.
/// </summary>
[XmlRoot("device")]
public class DeviceDataViewer
{
	[XmlAttribute("lowMemory")] public bool LowMemory;
	[XmlAttribute("hdAssets")] public bool HDAssets;
	[XmlAttribute("prehistoric")] public bool Prehistoric;

	public bool IsThisLowMemoryDevice()
	{
		return LowMemory;
	}

	/// <summary>Too old to play music.</summary>
	public bool IsThisPrehistoricDevice()
	{
		return Prehistoric;
	}

	public bool IsThisDeviceWithHDAssetsEnabled()
	{
		return HDAssets;
	}
}
