/// <summary>
/// Read-only views over the game's configuration, economy and static data.
/// </summary>
public class DataViewer
{
	public EconomyDataViewer EconomyData { get; private set; }
	public EmbeddedCreationsViewer EmbeddedCreations { get; private set; }
	public ApplicationSettingsViewer ApplicationSettings { get; private set; }
	public DeviceDataViewer DeviceData { get; private set; }
	public BundlesViewer Bundles { get; private set; }
	public PrefabDataViewer PrefabData { get; private set; }
	public LevelSettingsViewer LevelSettings { get; private set; }
	public InventoryLayoutViewer InventoryLayout { get; private set; }
	/// <summary>
	/// Every viewer is set only by the constructor, so a DataViewer keeps the data it loaded for
	/// its whole life.
	/// </summary>
	public BadgesViewer Badges { get; private set; }

	/// <summary>
	/// Six viewers are deserialized from XML resources under Data/ through DataManager.LoadXml.
	/// EconomyDataViewer, BundlesViewer and InventoryLayoutViewer are built by their own
	/// constructors; InventoryLayoutViewer reads Data/inventoryLayout itself in a field
	/// initializer.
	/// </summary>
	public DataViewer()
	{
		EconomyData = new EconomyDataViewer();
		EmbeddedCreations = DataManager.LoadXml<EmbeddedCreationsViewer>("Data/campaigns");
		ApplicationSettings = DataManager.LoadXml<ApplicationSettingsViewer>("Data/applicationSettings");
		DeviceData = DataManager.LoadXml<DeviceDataViewer>("Data/device");
		Bundles = new BundlesViewer();
		PrefabData = DataManager.LoadXml<PrefabDataViewer>("Data/prefabs");
		LevelSettings = DataManager.LoadXml<LevelSettingsViewer>("Data/levelSettings");
		InventoryLayout = new InventoryLayoutViewer();
		Badges = DataManager.LoadXml<BadgesViewer>("Data/badges");
	}
}
