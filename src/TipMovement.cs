/// <summary>
/// A tutorial tip on the HUD; it fades away once the player moves.
/// </summary>
public class TipMovement : BaseGraphicControl
{
	public float fadeTime = 0.5f;

	public void OnMove(IControlEvents.MoveDesc moveDesc)
	{
		if (moveDesc.moveState != IControlEvents.MoveDesc.MoveState.STOP)
		{
			Hide(fadeTime);
		}
	}
}
