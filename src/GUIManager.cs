using UnityEngine;

/// <summary>
/// The GUI of the current scene: its sprite collection and the delegate of its widgets' events.
/// </summary>
public class GUIManager : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	private static GUIManager _current;

	/// <summary>The GUI's sprite collection (set in the scene).</summary>
	public tk2dSpriteCollectionData spriteCollection;

	public static tk2dSpriteCollectionData GUISpriteCollection
	{
		get { return _current != null ? _current.spriteCollection : null; }
	}

	private void Awake()
	{
		_current = this;
	}
}
