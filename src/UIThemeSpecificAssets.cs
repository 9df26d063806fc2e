using UnityEngine;

/*
The AssetPostprocessor is creating an invisible object in UI which has this UIThemeSpecificAssets attached.
This makes sure the references atlases are always used in UI.
*/
public class UIThemeSpecificAssets : MonoBehaviour {

	/// <summary>
	/// Public fields so Unity serializes the atlas references assigned to this object.
	/// </summary>
	public tk2dSpriteCollectionData objectsIconsAtlas;
	public tk2dSpriteCollectionData additionalObjectsIconsAtlas;
	public tk2dSpriteCollectionData themeSpecificTerrainTypeButtons;
}
