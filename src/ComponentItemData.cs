using UnityEngine;

/// <summary>
/// Marks a level item and tells the item manager when it is created, destroyed (deactivated) and
/// revived (activated again).
/// </summary>
public class ComponentItemData : MonoBehaviour
{
	public enum PhysicsType
	{
		Static,
		Dynamic,
		Character
	}

	public string UID;
	public PhysicsType Physics;

	private bool _created;

	private void Start()
	{
		_created = true;
		Singleton.ItemManager.ItemCreated(this);
	}

	private void OnEnable()
	{
		if (_created)
		{
			Singleton.ItemManager.ItemRevived(this);
		}
	}

	private void OnDisable()
	{
		if (_created && Singleton.IsValid)
		{
			Singleton.ItemManager.ItemDestroyed(this);
		}
	}
}
