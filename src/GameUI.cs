/// <summary>
/// The events of the game's user interface.
/// </summary>
public static class GameUI
{
	public enum WindowType
	{
		PAUSE_WINDOW,
		SUMMARY_WINDOW
	}

	/// <summary>A window was shown or hidden.</summary>
	public class WindowChangeStateEvent
	{
		public WindowType Type;
		public bool Visible;
	}
}
