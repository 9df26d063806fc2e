using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory's visible window: the objects added to it are drawn only while they are inside
/// it (a rectangle from localBottomLeftPosition of the given size, in its own space).
/// </summary>
public class GUIClippingViewport : MonoBehaviour
{
	public class EventAddGameObjectToViewport
	{
		public readonly GameObject gameObject;

		public EventAddGameObjectToViewport(GameObject go)
		{
			gameObject = go;
		}
	}

	public Vector2 size;
	public Vector2 localBottomLeftPosition;

	private readonly List<GameObject> _clipped = new List<GameObject>();

	private void Awake()
	{
		Singleton.SiEventManager.RegisterEventHandler<EventAddGameObjectToViewport>(OnAdd);
	}

	private void OnDestroy()
	{
		if (Singleton.IsValid)
		{
			Singleton.SiEventManager.UnregisterEventHandler<EventAddGameObjectToViewport>(OnAdd);
		}
	}

	private void OnAdd(EventAddGameObjectToViewport evt)
	{
		if (!_clipped.Contains(evt.gameObject))
		{
			_clipped.Add(evt.gameObject);
		}
	}

	private void LateUpdate()
	{
		_clipped.RemoveAll(go => go == null);
		foreach (GameObject go in _clipped)
		{
			Vector3 p = transform.InverseTransformPoint(go.transform.position);
			bool inside = p.x >= localBottomLeftPosition.x && p.x <= localBottomLeftPosition.x + size.x
				&& p.y >= localBottomLeftPosition.y && p.y <= localBottomLeftPosition.y + size.y;
			foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>())
			{
				renderer.enabled = inside;
			}
		}
	}
}
