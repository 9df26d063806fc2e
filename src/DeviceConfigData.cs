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
