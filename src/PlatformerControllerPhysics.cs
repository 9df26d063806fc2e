using UnityEngine;

/// <summary>
/// The character's controller: it walks as the move control says, jumps from the ground and comes
/// back down to its take-off height, rides a vehicle while boarded (ignoring the controls), and
/// remembers where it was spawned.
/// </summary>
public class PlatformerControllerPhysics : MonoBehaviour, IControlReceiver
{
	public float walkSpeed = 5f;
	public float jumpSpeed = 8f;
	public float gravity = 30f;

	private float _direction;
	private float _verticalSpeed;
	private float _takeOffHeight;
	private bool _inAir;
	private bool _boarded;

	public Vector3 SpawnPoint { get; private set; }

	private void Start()
	{
		SpawnPoint = transform.position;
	}

	private void Update()
	{
		if (_boarded)
		{
			return;
		}
		float deltaTime = Singleton.TimeMachine.deltaTimeGame;
		Vector3 position = transform.position + new Vector3(_direction * walkSpeed * deltaTime, _verticalSpeed * deltaTime, 0f);
		if (_inAir)
		{
			_verticalSpeed -= gravity * deltaTime;
			if (position.y <= _takeOffHeight)
			{
				position.y = _takeOffHeight;
				_inAir = false;
				_verticalSpeed = 0f;
			}
		}
		transform.position = position;
	}

	public void OnMove(IControlEvents.MoveDesc moveDesc)
	{
		_direction = moveDesc.moveState == IControlEvents.MoveDesc.MoveState.LEFT ? -moveDesc.speed
			: moveDesc.moveState == IControlEvents.MoveDesc.MoveState.RIGHT ? moveDesc.speed : 0f;
	}

	public void OnJump(IControlEvents.JumpDesc jumpDesc)
	{
		if (!_boarded && !_inAir && jumpDesc.jumpState == IControlEvents.JumpDesc.JumpState.JUMP)
		{
			_inAir = true;
			_verticalSpeed = jumpSpeed;
			_takeOffHeight = transform.position.y;
		}
	}

	public void OnFire(IControlEvents.FireDesc fireDesc)
	{
	}

	public void BoardCharacter(VehicleBase vehicle)
	{
		transform.parent = vehicle.transform;
		_boarded = true;
		_inAir = false;
		_verticalSpeed = 0f;
	}

	public void UnboardCharacter()
	{
		transform.parent = null;
		_boarded = false;
	}
}
