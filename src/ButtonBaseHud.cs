using UnityEngine;

/// <summary>
/// A HUD button: placed where the device configuration says, and greyed out (faded and not
/// clickable) when asked.
/// </summary>
public class ButtonBaseHud : MonoBehaviour
{
	public float alphaWhenGrayouted = 0.5f;
	protected tk2dSprite sprite;

	public virtual void Awake()
	{
		sprite = GetComponent<tk2dSprite>();
		Usefull.SetLocalPosition(transform, GetPositionFromConfig());
	}

	public virtual void OnDestroy()
	{
	}

	public virtual Vector2 GetPositionFromConfig()
	{
		return Vector2.zero;
	}

	public virtual void SetGrayedOut(bool bGrayedOut)
	{
		Color color = sprite.color;
		color.a = bGrayedOut ? alphaWhenGrayouted : 1f;
		sprite.color = color;
		GetComponent<Collider>().enabled = !bGrayedOut;
	}
}
