using System.Linq;
using Xunit;

public class MessageTests
{
	private static string Account(string id, params string[] pending)
	{
		GameServer.Account account = GameServer.Instance.SignIn(id);
		foreach (string message in pending)
		{
			account.PendingMessages.Enqueue(message);
		}
		return "<profile version=\"2.34\"><credentials id=\"" + id + "\" /></profile>";
	}

	[Fact]
	public void PendingMessageBecomesAdminNewsAndUniqueMessagesShowOnce()
	{
		string dir = TestGame.Boot(profileXml: Account("player-messages", "Hello|Welcome back", "a|b|c"));
		var news = TestGame.Viewer.GetNewsFeedEntries().Cast<SimpleNewsFeedData>().ToList();
		Assert.Single(news);
		Assert.Equal(("Hello", "Welcome back"), (news[0].Title, news[0].Text));
		Assert.Equal(news[0].UID, TestGame.Viewer.GetLastFeedUID());

		// The unique message pops up once after the menu is entered signed in, and is marked seen.
		var popups = Singleton.MenuManager.Popups.OpenPopups;
		Assert.Single(popups);
		var message = (MessageWindow.MessageParams)popups[0].Parameters;
		Assert.Equal(("WELCOMETITLE", "WELCOMETEXT"), (message.Title, message.Text));
		Assert.True(TestGame.Viewer.IsUniqueMessageUnlocked("welcomeMessage"));

		// The next start brings the malformed message (no news) and no unique message again.
		TestGame.Restart(dir);
		Assert.Single(TestGame.Viewer.GetNewsFeedEntries());
		Assert.Empty(Singleton.MenuManager.Popups.OpenPopups);

		// After several levels, a sign-in with a pending message makes one news entry.
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.PLAY_COMMUNITY);
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.MAIN_MENU);
		Account("player-messages", "News|Later");
		Singleton.CloudManager.User.SignIn();
		Assert.Equal(2, TestGame.Viewer.GetNewsFeedEntries().Count());
	}
}
