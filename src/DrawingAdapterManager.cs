/// <summary>
/// The drawing mode of the level editor: painting or erasing terrain, or moving and selecting
/// items (while the items pages of the inventory are shown). Requests switch it; every switch is
/// reported.
/// </summary>
public class DrawingAdapterManager
{
	public enum CurrentDrawModeEnum
	{
		MOVE_AND_SELECT,
		PAINT,
		ERASE
	}

	public enum RequestDrawingModeChangeEvent
	{
		PAINT,
		ERASE
	}

	public class DrawingStateChangedEvent
	{
		public CurrentDrawModeEnum activeMode;
	}

	public CurrentDrawModeEnum Mode { get; private set; }

	public DrawingAdapterManager()
	{
		Singleton.SiEventManager.RegisterEventHandler<RequestDrawingModeChangeEvent>(OnRequest);
		Singleton.SiEventManager.RegisterEventHandler<GameUI.InventoryModeEvent>(OnInventoryMode);
	}

	private void OnRequest(RequestDrawingModeChangeEvent request)
	{
		SetMode(request == RequestDrawingModeChangeEvent.PAINT ? CurrentDrawModeEnum.PAINT : CurrentDrawModeEnum.ERASE);
	}

	private void OnInventoryMode(GameUI.InventoryModeEvent mode)
	{
		if (mode == GameUI.InventoryModeEvent.MODE_ITEMS)
		{
			SetMode(CurrentDrawModeEnum.MOVE_AND_SELECT);
		}
	}

	private void SetMode(CurrentDrawModeEnum mode)
	{
		Mode = mode;
		Singleton.SiEventManager.RaiseSiEvent(new DrawingStateChangedEvent { activeMode = mode });
	}
}
