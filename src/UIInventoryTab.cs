/*
 * Drives one inventory tab: it picks the tab's icon sprite at Start, tints the icon for the active
 * or inactive state, and toggles a new-content marker.
 */
using UnityEngine;

public class UIInventoryTab : MonoBehaviour 
{
	public tk2dSprite icon;					// The icon of the tab - it's the sprite itself
	public GameObject newTag;
	public Color activeTabColor = new Color(	0.0f, 0.34901960784313725490196078431373f, 1.0f, 1.0f);
	public Color inactiveTabColor = new Color(	0.0f, 		   0.0f, 			   0.0f, 0.2f);
	public string defaultTabSpriteName="icoItems_01";

	public bool isTabActive{ get; private set; }

	private string _requestedSpriteName;

	public string requestedSpriteName
	{
		get { return _requestedSpriteName; }
		set { _requestedSpriteName = value; }
	}

	public void Start()
	{
		tk2dSprite requestedSprite = icon;
		// requestedSpriteName must be set before Start runs to get a non-default icon; an empty
		// name falls back to defaultTabSpriteName.
		if (string.IsNullOrEmpty(requestedSpriteName))
			requestedSpriteName = defaultTabSpriteName;

		// The requested name is looked up in the shared GUI collection, then the default name in
		// the icon's own collection, and sprite id 0 is used if neither is found.
		var spriteId = GUIManager.GUISpriteCollection.GetSpriteIdByName(requestedSpriteName);
		if (spriteId == -1)
		{
			spriteId = requestedSprite.Collection.GetSpriteIdByName(defaultTabSpriteName);
			if (spriteId == -1)
				spriteId = 0;
		}
		requestedSprite.SetSprite(spriteId);
	}

	public void SetNewTag(bool showNewInfo)
	{
		newTag.SetActive(showNewInfo);
	}

	public void OnNewContentAvailable(bool content)
	{
		// A page's new-content state goes straight to the marker.
		SetNewTag(content);
	}

	public void SetTabActive(bool bActive)
	{
		icon.color = bActive ? activeTabColor : inactiveTabColor;
		isTabActive = bActive;
		Vector3 tabPosition = icon.transform.localPosition;

		Usefull.SetLocalPosition(icon.transform, tabPosition);
	}

	public void SetTabSize(float targetSize)
	{
	}
}
