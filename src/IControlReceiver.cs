using UnityEngine;

/// <summary>
/// All inter development-phase sensitive classes should inherit from
/// IControlReceiver, in order to resolve its interactions with other classes
/// correctly. This class is coupled to the IControlEvent.cs class.
/// </summary>
public interface IControlReceiver
{
	/// <summary>
	/// Each input arrives as a descriptor type nested in IControlEvents.
	/// </summary>
	void OnMove(IControlEvents.MoveDesc moveDesc);
	void OnJump(IControlEvents.JumpDesc jumpDesc);
	void OnFire(IControlEvents.FireDesc fireDesc);
}
