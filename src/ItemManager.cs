using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's items: callbacks for the creation of items of a physics type or a UID, and for the
/// destruction and revival of a given item.
/// </summary>
public class ItemManager
{
	public class ItemDesc
	{
		public GameObject itemObject;
		public ComponentItemData componentItemData;
	}

	public delegate void ItemCallback(ItemDesc desc);

	/// <summary>Callbacks by key; an unknown key has none, so <c>table[key] += handler</c> works.</summary>
	public class CallbackTable<TKey>
	{
		private readonly Dictionary<TKey, ItemCallback> _callbacks = new Dictionary<TKey, ItemCallback>();

		public ItemCallback this[TKey key]
		{
			get
			{
				ItemCallback callback;
				_callbacks.TryGetValue(key, out callback);
				return callback;
			}
			set { _callbacks[key] = value; }
		}

		internal void Raise(TKey key, ItemDesc desc)
		{
			ItemCallback callback = this[key];
			if (callback != null)
			{
				callback(desc);
			}
		}
	}

	public CallbackTable<ComponentItemData.PhysicsType> OnCreateItemOfType { get; private set; }
	public CallbackTable<string> OnCreateItemOfUID { get; private set; }
	public CallbackTable<GameObject> OnDestroySpecificItem { get; private set; }
	public CallbackTable<GameObject> OnReviveSpecificItem { get; private set; }

	public ItemManager()
	{
		OnCreateItemOfType = new CallbackTable<ComponentItemData.PhysicsType>();
		OnCreateItemOfUID = new CallbackTable<string>();
		OnDestroySpecificItem = new CallbackTable<GameObject>();
		OnReviveSpecificItem = new CallbackTable<GameObject>();
	}

	public void ItemCreated(ComponentItemData item)
	{
		ItemDesc desc = Describe(item);
		OnCreateItemOfType.Raise(item.Physics, desc);
		OnCreateItemOfUID.Raise(item.UID, desc);
	}

	public void ItemDestroyed(ComponentItemData item)
	{
		OnDestroySpecificItem.Raise(item.gameObject, Describe(item));
	}

	public void ItemRevived(ComponentItemData item)
	{
		OnReviveSpecificItem.Raise(item.gameObject, Describe(item));
	}

	private static ItemDesc Describe(ComponentItemData item)
	{
		return new ItemDesc { itemObject = item.gameObject, componentItemData = item };
	}
}
