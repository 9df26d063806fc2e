using UnityEngine;

/// <summary>
/// Helpers of the GUI: icons and children, and the spring and momentum that move a page.
/// </summary>
public static class GUIHelper
{
	/// <summary>
	/// Moves a transform's local position toward a target, faster the stronger the spring, and
	/// reports when it arrives.
	/// </summary>
	public class GUISpring
	{
		public delegate void OnFinishedDelegate();

		public OnFinishedDelegate OnFinished;
		public Transform trans;
		private Vector3 _target;
		private float _strength;

		public bool IsActive { get; private set; }

		public void Start(GameObject target, Vector3 localTarget, float strength)
		{
			trans = target.transform;
			_target = localTarget;
			_strength = strength;
			IsActive = true;
		}

		public void Stop()
		{
			IsActive = false;
		}

		public void Update()
		{
			if (!IsActive)
			{
				return;
			}
			float t = 1f - (float)System.Math.Exp(-_strength * 0.1f * Singleton.TimeMachine.deltaTimeReal);
			Vector3 toGo = _target - trans.localPosition;
			if (toGo.magnitude < 0.5f)
			{
				trans.localPosition = _target;
				IsActive = false;
				if (OnFinished != null) OnFinished();
				return;
			}
			trans.localPosition += toGo * t;
		}
	}

	/// <summary>
	/// Keeps a dragged transform moving after release with the velocity the drag built up, slowing
	/// down until it stops.
	/// </summary>
	public class GUIMomentum
	{
		public delegate void OnFinishedDelegate();

		public OnFinishedDelegate OnFinished;
		public Transform _transform;
		private readonly float _amount;
		private readonly float _damping;
		private Vector3 _velocity;

		/// <summary>amount: velocity gained per unit dragged; damping: how fast it dies away.</summary>
		public GUIMomentum(float amount, float damping)
		{
			_amount = amount;
			_damping = damping;
		}

		public bool IsActive { get; private set; }

		public void Accumulate(Vector3 localDelta)
		{
			_velocity = _velocity * 0.5f + localDelta * (_amount * 0.5f);
		}

		public void Start(Transform t)
		{
			_transform = t;
			IsActive = _velocity.magnitude > 0.01f;
		}

		public void Reset()
		{
			_velocity = Vector3.zero;
			IsActive = false;
		}

		public void Update()
		{
			if (!IsActive)
			{
				return;
			}
			float dt = Singleton.TimeMachine.deltaTimeReal;
			_transform.localPosition += _velocity * dt;
			_velocity = _velocity * (float)System.Math.Exp(-_damping * dt);
			if (_velocity.magnitude < 0.01f)
			{
				Reset();
				if (OnFinished != null) OnFinished();
			}
		}
	}

	/// <summary>An inventory icon for the uid (from the icon prefab) under the parent.</summary>
	public static UIInventoryIcon CreateItemIcon(string uid, GameObject parent)
	{
		var icon = (GameObject)Object.Instantiate(Resources.Load("Prefabs/GUI/GameUI/inventoryIcon"));
		icon.name = uid;
		AddChild(parent, icon);
		UIInventoryIcon inventoryIcon = icon.GetComponent<UIInventoryIcon>();
		inventoryIcon.UID = uid;
		return inventoryIcon;
	}

	/// <summary>Puts the child under the parent, on the parent's layer, at its origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject child)
	{
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		child.layer = parent.layer;
		return child;
	}
}
