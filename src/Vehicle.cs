using UnityEngine;

/// <summary>
/// A vehicle of the type set in the inspector (zorball or falcon). The current character boards
/// it on touching it; sent to a landing zone, it moves to the zone's slot and lets the character
/// off there if asked.
/// </summary>
public class Vehicle : VehicleBase
{
	public EVehicleType type;
	public float landingSpeed = 5f;

	private bool _landing;
	private Vector3 _destination;
	private bool _unmountAfterLand;

	private void Start()
	{
		SetVehicleType(type);
	}

	private void OnTriggerEnter(Collider col)
	{
		GameObject character = Singleton.PlayerManger.CurrentCharacter;
		if (_character == null && character != null && col.gameObject.GetObjectRoot() == character)
		{
			_character = character;
			MountCharacter();
		}
	}

	public override void OnLandingZoneDetected(Vector3 destination, bool unmountAfterLand = false)
	{
		_landing = true;
		_destination = destination;
		_unmountAfterLand = unmountAfterLand;
	}

	protected override EVehicleState GetVehicleState()
	{
		if (_landing)
		{
			return EVehicleState.LANDING;
		}
		return _character != null ? EVehicleState.MOVING : EVehicleState.WAITING_FOR_PLAYER;
	}

	private void Update()
	{
		if (!_landing)
		{
			return;
		}
		Vector3 toGo = _destination - transform.position;
		float step = landingSpeed * Singleton.TimeMachine.deltaTimeGame;
		if (toGo.magnitude > step)
		{
			transform.position += toGo / toGo.magnitude * step;
			return;
		}
		transform.position = _destination;
		_landing = false;
		if (_unmountAfterLand)
		{
			UnmountCharacter();
		}
	}
}
