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

	public enum InventoryModeEvent
	{
		MODE_ITEMS,
		MODE_GRID
	}

	public enum GridTerrainEvents
	{
		Slopes,
		Blocks
	}

	public enum ToggleInventoryCraftingEvent
	{
		CRAFTING_ON,
		CRAFTING_OFF
	}

	public enum ToggleInventoryPinEvent
	{
		PIN_ON,
		PIN_ON_NO_SOUND,
		PIN_OFF,
		PIN_OFF_NO_SOUND
	}

	/// <summary>Asks the inventory icons to tell their state again.</summary>
	public class InventoryIconTapEvent
	{
	}

	public class UndoButtonPressedEvent
	{
	}

	public class RequestShowInventoryPageEvent
	{
		public RequestShowInventoryPageEvent(int pageIndex)
		{
			PageIndx = pageIndex;
		}

		public int PageIndx { get; private set; }
	}

	public class InventoryPageChangedEvent
	{
		public readonly int CurrentPageIndex;
		public readonly int PreviousPageIndex;

		public InventoryPageChangedEvent(int currentPageIndex, int previousPageIndex)
		{
			CurrentPageIndex = currentPageIndex;
			PreviousPageIndex = previousPageIndex;
		}
	}

	/// <summary>The level's terrain blocks: how many are used of how many allowed (0: no terrain).</summary>
	public class ChangeGridTerrainLimitEvent
	{
		public int used;
		public int max;
	}

	/// <summary>A window was shown or hidden.</summary>
	public class WindowChangeStateEvent
	{
		public WindowType Type;
		public bool Visible;
	}
}
