/// <summary>
/// The player's experience level, as the profile holds it.
/// </summary>
public class XPManager
{
	public int Level
	{
		get { return Singleton.DataManager.ProfileManager.Viewer.GetCurrentLevel(); }
	}
}
