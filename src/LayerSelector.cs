/*
 * Casts a ray for each beginning touch through the camera that renders this selector's layer mask,
 * and raises OnObjectSelected once for every collider hit on those layers. Nothing happens when no
 * such camera exists or nobody listens.
 */
using UnityEngine;

/// <summary>
/// Reports the objects of some layers that a touch lands on when it begins.
/// </summary>
public class LayerSelector
{
	public enum CollisionState
	{
		ENTER
	}

	public struct SelectedDesc
	{
		public CollisionState state;
		public int tapId;
		public GameObject gameObject;
	}

	public delegate void ObjectSelectedHandler(SelectedDesc selectedObject);

	public event ObjectSelectedHandler OnObjectSelected;

	private readonly int _layerMask;

	public LayerSelector(int layerMask)
	{
		_layerMask = layerMask;
	}

	public void OnTouchBegan(Touch touch)
	{
		Camera camera = Usefull.LayerUtils.GetLayerCamera(_layerMask);
		if (camera == null || OnObjectSelected == null)
		{
			return;
		}
		// RaycastAll gives its hits in no guaranteed order, so listeners receive them unsorted.
		// Every hit carries the touch's fingerId as tapId.
		foreach (RaycastHit hit in Physics.RaycastAll(camera.ScreenPointToRay(touch.position), float.PositiveInfinity, _layerMask))
		{
			OnObjectSelected(new SelectedDesc { state = CollisionState.ENTER, tapId = touch.fingerId, gameObject = hit.collider.gameObject });
		}
	}
}
