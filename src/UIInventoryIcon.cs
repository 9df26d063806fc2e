using UnityEngine;

/// <summary>
/// An item's icon in the inventory; a click on it is a tap.
/// </summary>
public class UIInventoryIcon : UIIcon
{
	public enum IconState
	{
		NORMAL,
		SELECTED,
		GRAYED_OUT,
		CRAFTING
	}

	public delegate void OnTapHandler(UIInventoryIcon icon, IconState stateAtTap, bool selected);

	public event OnTapHandler OnTapEvent;

	public string UID { get; set; }

	private void Start()
	{
		GUIWidgetInput.Get(gameObject).onClick += OnClick;
	}

	private void OnClick(GameObject go)
	{
		IconState stateAtTap;
		bool selected = Tap(out stateAtTap);
		if (OnTapEvent != null)
		{
			OnTapEvent(this, stateAtTap, selected);
		}
	}
}
