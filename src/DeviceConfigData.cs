using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The layout of the HUD and the inventory for this device, read from
/// Resources/Data/DevicesConfiguration.xml.
/// </summary>
[XmlRoot("deviceConfiguration")]
public class DeviceConfigData
{
	/// <summary>The file-name postfix of this device class's images.</summary>
	public string typeNameExtension;
	public Vector2 HudButtonTerrainDrawPosition;
	public Vector2 HudButtonUndoPosition;
	public Vector3 InventoryCategoryLabelScale;
	public float InventoryCategorySpacerHeight;
	public Vector3 InventoryGridPageIconsScale;
	public Vector3 InventoryHelpAndPinScale;
	public float InventoryHelpAndPinSpacing;
	public int InventoryIconsPerLine;
	public Vector3 InventoryItemIconsScale;
	public Vector3 InventoryMoneyBarScale;
	public float InventoryPageWidth;
	/// <summary>The fraction of a page step a drag must pass to change the page.</summary>
	public float MarginScrollToChangePage;
	public float SpeedMarginForScroll;
	public float TapOrDragTreshold;
	public float GridPageTypesSectionCellHeight;
	public Vector3 PageCollectionAdjusterPosition;
	public float TabsSectionHeight;
	public Vector2 ViewportColliderOffset;
	public float ViewportSectionHeight;
	public Vector2 ViewportSectionSize;
	public Vector2 InputMoveArrowsLeftScale;
	public Vector2 InputMoveArrowsRightScale;
	public Vector3 InputMoveArrowsColliderSize;
	public Vector3 InputMoveArrowsColliderCenter;
	public Vector3 InputMoveArrowsGlobalPosition;
	public Vector3 InputMoveArrowsLeftSpritePosition;
	public Vector3 InputMoveArrowsRightSpritePosition;
	public Vector3 InputJumpArrowScale;
	public Vector3 InputJumpArrowColliderSize;
	public Vector3 InputJumpArrowPosition;
}
