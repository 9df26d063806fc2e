/// <summary>
/// The menus and their popups.
/// </summary>
public class MenuManager
{
	public PopupManager Popups { get; private set; }

	public MenuManager()
	{
		Popups = new PopupManager();
	}
}
