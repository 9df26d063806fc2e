using UnityEngine;

/// <summary>
/// The character's controller: it walks as the move control says, jumps while the jump control is
/// held, rides a vehicle while boarded, and remembers where it was spawned.
/// </summary>
public class PlatformerControllerPhysics : MonoBehaviour, IControlReceiver
{
	public float walkSpeed = 5f;

	private float _direction;

	public Vector3 SpawnPoint { get; private set; }
	public bool IsJumping { get; private set; }

	private void Start()
	{
		SpawnPoint = transform.position;
	}

	private void Update()
	{
		transform.position += new Vector3(_direction * walkSpeed * Singleton.TimeMachine.deltaTimeGame, 0f, 0f);
	}

	public void OnMove(IControlEvents.MoveDesc moveDesc)
	{
		_direction = moveDesc.moveState == IControlEvents.MoveDesc.MoveState.LEFT ? -moveDesc.speed
			: moveDesc.moveState == IControlEvents.MoveDesc.MoveState.RIGHT ? moveDesc.speed : 0f;
	}

	public void OnJump(IControlEvents.JumpDesc jumpDesc)
	{
		IsJumping = jumpDesc.jumpState == IControlEvents.JumpDesc.JumpState.JUMP;
	}

	public void OnFire(IControlEvents.FireDesc fireDesc)
	{
	}

	public void BoardCharacter(VehicleBase vehicle)
	{
		transform.parent = vehicle.transform;
	}

	public void UnboardCharacter()
	{
		transform.parent = null;
	}
}
