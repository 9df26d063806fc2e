/// <summary>
/// This file declares the possible actions used inside the StylusManagemnet scripts
/// To get the events.
/// The style is: HOVER.
/// </summary>
public enum StylusAction
{
	/// <summary>
	/// Declared as MOVE, EXIT, ENTER, so the numeric order differs from the order the events occur
	/// in.
	/// </summary>
	HOVER_MOVE,
	HOVER_EXIT,
	HOVER_ENTER
}
