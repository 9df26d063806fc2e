/// <summary>
/// The bundles list, read from Resources/Data/bundles.xml.
/// </summary>
public class BundlesDataManager
{
	public BundlesChecksumData Data { get; private set; }

	public BundlesDataManager()
	{
		Data = DataManager.LoadXml<BundlesChecksumData>("Data/bundles");
	}
}
