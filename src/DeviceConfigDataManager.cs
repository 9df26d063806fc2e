/// <summary>
/// The device configuration.
/// </summary>
public class DeviceConfigDataManager
{
	public DeviceConfigData Data { get; private set; }
	public DeviceConfigDataViewer Viewer { get; private set; }

	public DeviceConfigDataManager()
	{
		Data = DataManager.LoadXml<DeviceConfigData>("Data/DevicesConfiguration");
		// The viewer wraps the same Data object, so both properties expose the same values.
		Viewer = new DeviceConfigDataViewer(Data);
	}
}
