/*
 * Tests the player profile: a fresh profile on first boot, saving on quit and reloading, queries
 * through TestGame.Viewer, changes through TestGame.Writer, currency hash checks, share streaks,
 * and persistence across a restart. Tests either boot a new profile or boot from XML built by the
 * Profile helper, which wraps inner elements in a profile root with a version attribute.
 * TestGame.Boot returns the directory that holds profile.xml, so a later Boot or Restart can load
 * the same saved state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	private static string Profile(string inner, string version = "2.34")
	{
		// An empty inner string gives a profile with nothing but the root element.
		return "<profile version=\"" + version + "\">" + inner + "</profile>";
	}

	[Fact]
	public void StartMakesFreshProfileSavesOnQuitAndLoadsItAgain()
	{
		string dir = TestGame.Boot();
		Assert.True(Singleton.IsValid);
		Assert.Equal(SceneManager.ESceneType.SCENE_MENU, Singleton.SceneManager.GetSceneType());
		Assert.Equal("characterRigged11", TestGame.Viewer.GetChoosenCharacter());
		Assert.True(TestGame.Viewer.IsMusicEnabled());
		Assert.True(TestGame.Viewer.IsCurrencyHashCodeValid());
		// The profile file is not written at boot; it exists once a few frames have run.
		EngineHost.RunFrames(3);
		Assert.True(File.Exists(Path.Combine(dir, "profile.xml")));

		TestGame.Writer.ChangeMoney(40, 2);
		// Quitting saves and tears down Singleton. Booting again from the same directory brings
		// back soft 40 and hard 2.
		EngineHost.Quit();
		Assert.False(Singleton.IsValid);
		TestGame.Boot(dir);
		Assert.Equal(40, TestGame.Viewer.GetSoft());
		Assert.Equal(2, TestGame.Viewer.GetHard());
	}

	[Fact]
	public void QueriesAnswerFromTheProfileAndTheData()
	{
		// The "s" format writes a sortable date-time without a time zone, which is how the profile
		// stores end and event times.
		string now = DateTime.UtcNow.ToString("s");
		string inThirtyHours = DateTime.UtcNow.AddHours(30).ToString("s");
		string inTwoHours = DateTime.UtcNow.AddHours(2).ToString("s");
		string yesterday = DateTime.UtcNow.AddDays(-1).ToString("s");
		TestGame.Boot(profileXml: Profile(
			"<flow><PauseCreationClicks value=\"3\" /></flow>" +
			"<shop><unlockBundle><unlocked uid=\"starter\" /><unlocked uid=\"coinPackSmall\" /></unlockBundle>" +
			"<promotedLevels><promoted levelUID=\"lvlA\" promotionUID=\"promoTier1\" endTime=\"" + inThirtyHours + "\" />" +
			"<promoted levelUID=\"lvlB\" promotionUID=\"promoTier3\" endTime=\"" + inTwoHours + "\" /></promotedLevels></shop>" +
			"<event><facebookShare inRow=\"4\" lastEvent=\"" + yesterday + "\" /></event>"));
		var viewer = TestGame.Viewer;

		// A promo bundle counts as its base bundle; a consumable in-app can be bought again.
		Assert.True(viewer.IsPurchaseUnlocked("starterPromo"));
		Assert.False(viewer.IsBundleUnlocked("coinPackSmall"));

		// An item counts as unlocked only while its quantity is above zero. Subtracting the 2
		// added brings it to 0 and locks it again.
		TestGame.Writer.AddItemQuantity("itemSpring", 2);
		Assert.True(viewer.IsItemUnlocked("itemSpring"));
		TestGame.Writer.SubstractItemQuantity("itemSpring", 2);
		Assert.Equal(0, viewer.GetItemQuantity("itemSpring"));
		Assert.False(viewer.IsItemUnlocked("itemSpring"));

		// campaignForest has 3 levels: progress must pass the level count.
		TestGame.Writer.SetCampaignProgress("campaignForest", 3);
		Assert.False(viewer.IsCampaignFinished("campaignForest"));
		// With no arguments, UnlockCampaign finishes campaign index 0 but not campaignCastle.
		TestGame.Writer.UnlockCampaign();
		Assert.True(viewer.IsCampaignFinished(0));
		Assert.False(viewer.IsCampaignFinished("campaignCastle"));

		// The time left is capped by the promotion's configured hours.
		Assert.Equal(24 * 3600, viewer.GetRemainingPromotionTimeFromLevel("lvlA"));
		Assert.InRange(viewer.GetRemainingPromotionTimeFromLevel("lvlB"), 7190, 7200);
		Assert.Equal(-1, viewer.GetRemainingPromotionTimeFromLevel("none"));
		Assert.Equal(0, viewer.GetPromotionListID("lvlA"));

		// First sale in the editor: enough pause clicks are all it takes.
		Assert.True(viewer.IsShowingSaleInEditPossible());

		// A share yesterday leaves today's streak at 0 until today's share extends it.
		Assert.Equal(0, viewer.GetFacebookShareEventInRow());
		// The streak of 4 from yesterday reads 0 today. The first increase continues it to 5, and
		// the second, on the same day, adds nothing more.
		TestGame.Writer.IncreaseFacebookShareEventInRow();
		TestGame.Writer.IncreaseFacebookShareEventInRow();
		Assert.Equal(5, viewer.GetFacebookShareEventInRow());
	}

	[Fact]
	public void ShareStreakNeedsSignIn()
	{
		// GameServer.Instance is shared by all tests, so going offline is undone in finally even
		// if an assertion fails.
		GameServer.Instance.Online = false;
		try
		{
			TestGame.Boot();
			TestGame.Writer.IncreaseTwitterShareEventInRow();
			// Without sign-in the increase is not recorded and the streak reads -1.
			Assert.Equal(-1, TestGame.Viewer.GetTwitterShareEventInRow());
		}
		finally
		{
			GameServer.Instance.Online = true;
		}
	}

	[Fact]
	public void MoneyKeepsItsHashAndATamperedHashChangesNothing()
	{
		TestGame.Boot();
		TestGame.Writer.ChangeMoney(100, 5);
		// The third argument is dust. Spending 30 of 100 soft leaves 70 and records 30 as spent,
		// and the hash still validates afterwards.
		TestGame.Writer.ChangeMoney(-30, 0, 7);
		Assert.Equal(70, TestGame.Viewer.GetSoft());
		Assert.Equal(30, TestGame.Viewer.GetSoftSpent());
		Assert.Equal(7, TestGame.Viewer.GetDust());
		Assert.True(TestGame.Viewer.IsCurrencyHashCodeValid());

		// A saved profile without currency gets a currency that money changes accept.
		TestGame.Boot(profileXml: Profile(""));
		TestGame.Writer.ChangeMoney(25, 2);
		Assert.Equal(25, TestGame.Viewer.GetSoft());
		Assert.Equal(2, TestGame.Viewer.GetHard());
		Assert.Equal(SceneManager.ESceneType.SCENE_MENU, Singleton.SceneManager.GetSceneType());

		// A stored hash that does not match soft 10 makes the change of 50 do nothing and switches
		// the scene to SCENE_MESSAGE.
		TestGame.Boot(profileXml: Profile("<currency soft=\"10\" hash=\"123\" />"));
		TestGame.Writer.ChangeMoney(50, 0);
		Assert.Equal(10, TestGame.Viewer.GetSoft());
		Assert.Equal(SceneManager.ESceneType.SCENE_MESSAGE, Singleton.SceneManager.GetSceneType());
	}

	[Fact]
	public void ChangesSurviveSaveAndLoad()
	{
		string dir = TestGame.Boot();
		var writer = TestGame.Writer;
		// Choosing a character that is not unlocked is ignored.
		writer.SetChoosenCharacter("characterRigged12");
		Assert.Equal("characterRigged11", TestGame.Viewer.GetChoosenCharacter());
		string uidSeen = null;
		Singleton.PlayerManger.OnCharacterUIDChange += uid => uidSeen = uid;
		writer.UnlockCharacter("characterRigged12");
		writer.SetChoosenCharacter("characterRigged12");
		writer.UnlockProfileBackground("bg01");
		writer.SetChoosenProfileBackground("bg01");
		writer.AddTerrainQuantity("terrainSand", 4);
		// The slot is used, unlocked and then used again. After the restart the slot ID reads 1.
		writer.UseCurrentSlot();
		writer.UnlockCurrentSlot();
		writer.UseCurrentSlot();
		writer.SetInventoryPin(true);
		writer.SetMusic(false);
		writer.SetCreationTutorialAsStarted();
		writer.SetPlayTutorialAsStarted();
		Assert.Equal("characterRigged12", uidSeen);
		// The chosen avatar and background are also sent to the server account.
		GameServer.Account account = GameServer.Instance.SignIn(TestGame.Viewer.GetCredentialsId());
		Assert.Equal("characterRigged12", account.AvatarId);
		Assert.Equal("bg01", account.BackgroundId);

		// Restarting from the same directory reloads everything written above.
		TestGame.Restart(dir);
		var viewer = TestGame.Viewer;
		Assert.Equal("characterRigged12", viewer.GetChoosenCharacter());
		// The runner UID is derived from the chosen character: characterRigged12 gives
		// characterRiggedRunner12.
		Assert.Equal("characterRiggedRunner12", viewer.GetChoosenCharacterRunner());
		Assert.Equal("profileBackground_01", viewer.GetChoosenProfileBackgroundTextureName(viewer.GetChoosenProfileBackground()));
		Assert.Equal(4, viewer.GetTerrainQuantity("terrainSand"));
		Assert.Equal(1, viewer.GetLevelSlotDataSlotID());
		Assert.True(viewer.IsInventoryPinMarked());
		Assert.False(viewer.IsMusicEnabled());
		// Disabled music loads as a music volume of 0.
		Assert.Equal(0f, Singleton.AudioManager.MusicVolume);
		// The creation phase comes after the play phase, so starting play later does not move it back.
		Assert.Equal(DataManager.ProfileDataManager.ProfileDataViewer.ETutorialPhase.CREATE_STARTED, viewer.GetTutorialPhase());
		Assert.True(viewer.WasPlayTutorialStarted());
		Assert.False(viewer.WasCreationTutorialCompleted());
	}
}
