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
	[XmlAttribute("type")] public string DeviceType;
	[XmlAttribute("everyplay")] public bool Everyplay;

	/// <summary>The device class, e.g. "PHONE" or "TABLET".</summary>
	public string GetDeviceType()
	{
		return DeviceType;
	}

	public bool IsEveryPlaySupportedOnThisDevice()
	{
		return Everyplay;
	}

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
