/// <summary>
/// The device configuration.
/// </summary>
public class DeviceConfigDataManager
{
	public DeviceConfigData Data { get; private set; }

	public DeviceConfigDataManager()
	{
		Data = DataManager.LoadXml<DeviceConfigData>("Data/DevicesConfiguration");
	}
}
