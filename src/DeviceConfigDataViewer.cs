/*
 * Wraps a DeviceConfigData and returns its layout sizes and positions for the inventory's grid,
 * tabs, viewport and page adjuster. It holds the reference it was given, and each getter reads the
 * field on every call, so later changes to that object show through.
 */
using UnityEngine;

/// <summary>
/// The sizes of the inventory's sections on this device.
/// </summary>
public class DeviceConfigDataViewer
{
	private readonly DeviceConfigData _data;

	public DeviceConfigDataViewer(DeviceConfigData data)
	{
		_data = data;
	}

	public float GetGridPageTypesSectionCellHeight() { return _data.GridPageTypesSectionCellHeight; }
	public Vector3 GetPageCollectionAdjusterPosition() { return _data.PageCollectionAdjusterPosition; }
	public float GetTabsSectionHeight() { return _data.TabsSectionHeight; }
	public Vector2 GetViewportColliderOffset() { return _data.ViewportColliderOffset; }
	public float GetViewportSectionHeight() { return _data.ViewportSectionHeight; }
	public Vector2 GetViewportSectionSize() { return _data.ViewportSectionSize; }
}
