using UnityEngine;

/// <summary>
/// A terrain type's button on the terrain page; selecting it unselects the other terrain types.
/// </summary>
public class UITerrainIcon : UIIcon
{
	public delegate void OnTapHandler(UITerrainIcon icon, UIInventoryIcon.IconState stateAtTap, bool selected);

	public event OnTapHandler OnTapEvent;

	public GridTerrainBlockData.TerrainType TerrainType;

	private void Start()
	{
		GUIWidgetInput.Get(gameObject).onClick += OnClick;
	}

	public void OnClick(GameObject go)
	{
		UIInventoryIcon.IconState stateAtTap;
		bool selected = Tap(out stateAtTap);
		if (selected)
		{
			foreach (UITerrainIcon other in transform.parent.GetComponentsInChildren<UITerrainIcon>())
			{
				if (other != this && other.State == UIInventoryIcon.IconState.SELECTED)
				{
					other.SetState(UIInventoryIcon.IconState.NORMAL);
				}
			}
		}
		CallTap(stateAtTap, selected);
	}

	/// <summary>Tells the listeners the icon's current state again.</summary>
	public void CallTapEvent(GameUI.InventoryIconTapEvent evt)
	{
		CallTap(State, State == UIInventoryIcon.IconState.SELECTED);
	}

	private void CallTap(UIInventoryIcon.IconState stateAtTap, bool selected)
	{
		if (OnTapEvent != null)
		{
			OnTapEvent(this, stateAtTap, selected);
		}
	}
}
