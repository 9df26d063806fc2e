/// <summary>
/// The inventory layout.
/// </summary>
public class InventoryLayoutViewer
{
	/// <summary>
	/// Loaded once, when the viewer is constructed; every call returns this same object.
	/// </summary>
	private readonly InventoryLayoutData _layout = DataManager.LoadXml<InventoryLayoutData>("Data/inventoryLayout");

	public InventoryLayoutData GetCurrentInventoryLayout()
	{
		return _layout;
	}
}
