using UnityEngine;

/// <summary>
/// An icon with a background sprite that shows whether it is selected or greyed out.
/// </summary>
public class UIIcon : MonoBehaviour
{
	public tk2dSprite background;
	public Color SelectedColor = new Color(1f, 0.85f, 0.3f, 1f);
	public Color GrayedOutColor = new Color(0.5f, 0.5f, 0.5f, 0.6f);
	public Color TagColor = Color.white;

	public UIInventoryIcon.IconState State { get; private set; }

	public void SetState(UIInventoryIcon.IconState state)
	{
		State = state;
		if (background != null)
		{
			background.color = state == UIInventoryIcon.IconState.SELECTED ? SelectedColor
				: state == UIInventoryIcon.IconState.GRAYED_OUT ? GrayedOutColor : Color.white;
		}
	}

	public void GrayOut(bool grayOut)
	{
		SetState(grayOut ? UIInventoryIcon.IconState.GRAYED_OUT : UIInventoryIcon.IconState.NORMAL);
	}

	public void EnableColliderByParent(bool enable)
	{
		GetComponent<Collider>().enabled = enable;
	}

	/// <summary>A tap selects a normal icon and unselects a selected one; a greyed-out icon stays
	/// greyed out but counts as selected (it asks for the item).</summary>
	protected bool Tap(out UIInventoryIcon.IconState stateAtTap)
	{
		stateAtTap = State;
		if (State == UIInventoryIcon.IconState.SELECTED)
		{
			SetState(UIInventoryIcon.IconState.NORMAL);
			return false;
		}
		if (State != UIInventoryIcon.IconState.GRAYED_OUT)
		{
			SetState(UIInventoryIcon.IconState.SELECTED);
		}
		return true;
	}
}
