using UnityEngine;

/// <summary>
/// Puts its object on a render layer.
/// </summary>
public class ComponentRenderPriority : MonoBehaviour
{
	public RenderPriorityManager.Layer.LayerID Layer { get; private set; }

	public void RegisterObjectInLayer(RenderPriorityManager.Layer.LayerID layer)
	{
		Layer = layer;
		Vector3 position = transform.position;
		position.z = RenderPriorityManager.Layer.Depth(layer);
		transform.position = position;
	}
}
