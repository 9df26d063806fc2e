/*
 * Each finger is paired with the widget its touch began on, in a static map shared by all widgets,
 * until that touch ends or is cancelled. Hit tests convert the touch through the camera of each
 * widget's layer and compare only x and y against collider bounds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The input events of one GUI object. The input handler hands every touch to Dispatch: a touch
/// that begins on the collider of a widget (the front one where several overlap) presses it,
/// moving drags it, and lifting releases it, with a drop when it moved and a click when it did not.
/// </summary>
public class GUIWidgetInput : MonoBehaviour
{
	public delegate void PressDelegate(GameObject go, bool pressed, Vector3 worldPosition);
	public delegate void DragDelegate(GameObject go, Vector3 worldDelta, Vector3 worldPosition);
	public delegate void DropDelegate(GameObject go, GameObject droppedOver, Vector3 worldPosition);

	private class Capture
	{
		public GUIWidgetInput widget;
		public Vector3 lastPosition;
		public bool moved;
	}

	/// <summary>
	/// Keyed by finger id; an entry lives from a touch's Began phase to its Ended or Canceled
	/// phase.
	/// </summary>
	private static readonly Dictionary<int, Capture> _captures = new Dictionary<int, Capture>();

	public GUIManager.VoidDelegate onClick;
	public PressDelegate onPress;
	public DragDelegate onDrag;
	public DropDelegate onDrop;

	/// <summary>
	/// Reuses the object's existing component, so repeated calls never add a second one.
	/// </summary>
	public static GUIWidgetInput Get(GameObject go)
	{
		GUIWidgetInput input = go.GetComponent<GUIWidgetInput>();
		return input != null ? input : go.AddComponent<GUIWidgetInput>();
	}

	private static Vector3 WorldPoint(GameObject go, Vector2 screen)
	{
		// If no camera draws the layer, the screen pixels are used directly as world coordinates.
		Camera camera = Usefull.LayerUtils.GetLayerCamera(1 << go.layer);
		return camera != null ? camera.ScreenToWorldPoint(screen) : (Vector3)screen;
	}

	/// <summary>The front widget whose enabled collider holds the touch, or null.</summary>
	private static GUIWidgetInput WidgetAt(Vector2 screen)
	{
		GUIWidgetInput front = null;
		// FindObjectsOfTypeAll also returns inactive objects, which is why the active and collider
		// checks follow.
		foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(GUIWidgetInput)))
		{
			var widget = (GUIWidgetInput)o;
			Collider collider = widget.GetComponent<Collider>();
			if (!widget.isActiveAndEnabled || collider == null || !collider.enabled)
			{
				continue;
			}
			Vector3 point = WorldPoint(widget.gameObject, screen);
			Bounds b = collider.bounds;
			// Of all hits, the smallest z wins; a widget at z = -1 beats one at z = 0.
			if (point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y
				&& (front == null || widget.transform.position.z < front.transform.position.z))
			{
				front = widget;
			}
		}
		return front;
	}

	public static void Dispatch(Touch touch)
	{
		Capture capture;
		if (touch.phase == TouchPhase.Began)
		{
			GUIWidgetInput widget = WidgetAt(touch.position);
			if (widget == null)
			{
				return;
			}
			capture = new Capture { widget = widget, lastPosition = WorldPoint(widget.gameObject, touch.position) };
			_captures[touch.fingerId] = capture;
			if (widget.onPress != null) widget.onPress(widget.gameObject, true, capture.lastPosition);
			return;
		}
		// A touch that began off every widget, or whose widget has been destroyed, is ignored.
		if (!_captures.TryGetValue(touch.fingerId, out capture) || capture.widget == null)
		{
			return;
		}
		GameObject go = capture.widget.gameObject;
		Vector3 position = WorldPoint(go, touch.position);
		Vector3 delta = position - capture.lastPosition;
		// The drag is checked before the end phase, so movement on the final frame still reaches
		// onDrag.
		if (delta.x != 0f || delta.y != 0f)
		{
			capture.moved = true;
			capture.lastPosition = position;
			if (capture.widget.onDrag != null) capture.widget.onDrag(go, delta, position);
		}
		if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
		{
			return;
		}
		_captures.Remove(touch.fingerId);
		// This hit test runs before the release callbacks.
		GUIWidgetInput widgetUnder = WidgetAt(touch.position);
		if (capture.widget.onPress != null) capture.widget.onPress(go, false, position);
		// Any nonzero movement during the touch turns the release into a drop, never a click.
		if (capture.moved)
		{
			if (capture.widget.onDrop != null) capture.widget.onDrop(go, widgetUnder != null ? widgetUnder.gameObject : null, position);
		}
		else if (widgetUnder == capture.widget && capture.widget.onClick != null)
		{
			capture.widget.onClick(go);
		}
	}
}
