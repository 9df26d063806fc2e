/// <summary>
/// The news box of the profile.
/// </summary>
public class NewsFeedManager
{
	/// <summary>A message from the game's administrators becomes a news entry.</summary>
	public void CreateInsideAppAdminMessage(string text, string title)
	{
		Singleton.DataManager.ProfileManager.Writer.AddNewsFeedEntry(new SimpleNewsFeedData { Title = title, Text = text });
	}
}
