/// <summary>
/// What the controls send to the controlled object.
/// </summary>
public static class IControlEvents
{
	/// <summary>
	/// Immutable once built: the direction and the speed are readonly fields set by the
	/// constructor.
	/// </summary>
	public class MoveDesc
	{
		public enum MoveState
		{
			STOP,
			LEFT,
			RIGHT
		}

		public readonly MoveState moveState;
		public readonly float speed;

		public MoveDesc(MoveState state, float speed)
		{
			moveState = state;
			this.speed = speed;
		}
	}

	public class JumpDesc
	{
		public enum JumpState
		{
			STOP,
			JUMP
		}

		public readonly JumpState jumpState;

		public JumpDesc(JumpState state)
		{
			jumpState = state;
		}
	}

	/// <summary>
	/// Carries no data; the type alone signals a fire.
	/// </summary>
	public class FireDesc
	{
	}
}
