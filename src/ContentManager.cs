/// <summary>
/// The creations (levels) the game knows.
/// </summary>
public class ContentManager
{
	public IContentStorage Storage { get; private set; }
	public ContentViewer Viewer { get; private set; }

	public ContentManager()
	{
		Storage = new ContentStorage();
		Viewer = new ContentViewer();
	}
}
