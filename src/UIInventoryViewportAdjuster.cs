/*
 * Sizes a clipping viewport and its vertical scroll collider from device configuration. Setting
 * bottom-left to minus half the size centres the viewport on its origin. For example, an offset x
 * of 40 is halved to 20; the collider centre then moves 10 and its width grows by 20.
 */
using UnityEngine;

public class UIInventoryViewportAdjuster : MonoBehaviour {

	public GUIClippingViewport inventoryViewport;
	public BoxCollider verticalScrollColider;
	
	public void Awake ()
	{
		Vector2 size = Singleton.DataManager.DeviceConfigManager.Viewer.GetViewportSectionSize();		
		inventoryViewport.size = size;			
		inventoryViewport.localBottomLeftPosition.x = -size.x / 2.0f;
		inventoryViewport.localBottomLeftPosition.y = -size.y / 2.0f;

		Vector2 viewportOffset = Singleton.DataManager.DeviceConfigManager.Viewer.GetViewportColliderOffset();
		viewportOffset.x = viewportOffset.x * 0.5f;
		Vector2 verticalColliderCenter = verticalScrollColider.center;
		verticalColliderCenter.x += 0.5f * viewportOffset.x ;
		verticalScrollColider.center = verticalColliderCenter ;
		size.x += Mathf.Abs(viewportOffset.x);
		verticalScrollColider.size = size;
	}
}
