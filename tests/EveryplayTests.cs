/*
 * Exercises the Everyplay manager inside a booted test game. Scene changes start and stop
 * recording, pause-window events pause and resume it, and a REC_SHOW event opens the sharing modal
 * with metadata from the current level. Every check reads Everyplay's static state directly.
 */
using UnityEngine;
using Xunit;

public class EveryplayTests
{
	[Fact]
	public void RecordingFollowsLevelsAndWindowsAndTheShareModalNamesTheLevel()
	{
		TestGame.Boot();
		new GameObject("everyplay").AddComponent<EveryplayManager>();
		EngineHost.RunFrame();
		Assert.Equal(30, Everyplay.TargetFPS);

		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.CREATE);
		EngineHost.RunFrame();
		Assert.False(Everyplay.IsRecording());
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.PLAY_COMMUNITY);
		EngineHost.RunFrame();
		Assert.True(Everyplay.IsRecording());

		Singleton.SiEventManager.RaiseSiEvent(new GameUI.WindowChangeStateEvent { Type = GameUI.WindowType.PAUSE_WINDOW, Visible = true });
		Assert.True(Everyplay.IsPaused());
		Singleton.SiEventManager.RaiseSiEvent(new GameUI.WindowChangeStateEvent { Type = GameUI.WindowType.PAUSE_WINDOW, Visible = false });
		Assert.False(Everyplay.IsPaused());

		var key = new ContentKey(CreationType.COMMUNITY, "castle");
		// The metadata is written through a DAO and the DAO is released before the key becomes the
		// current level. REC_SHOW then reads the level name and owner from storage.
		ICreationDAO dao = Singleton.ContentManager.Storage.AcquireDAO(key);
		dao.WriteMeta(new CloudLevelMetaData { Name = "Castle", Owner = "ann" });
		Singleton.ContentManager.Storage.ReleaseDAO(dao);
		Singleton.LevelManager.CreationID = key;
		int shown = Everyplay.SharingModalShown;
		Singleton.SiEventManager.RaiseSiEvent(EveryplayManager.EveryplayEventType.REC_SHOW);
		Assert.Equal(shown + 1, Everyplay.SharingModalShown);
		Assert.Equal("Castle", Everyplay.Metadata["level_name"]);
		Assert.Equal("ann", Everyplay.Metadata["creator"]);

		// Nothing was written for this USER key, so the expected metadata is the fallback pair
		// "New Game" and "guest".
		Singleton.LevelManager.CreationID = new ContentKey(CreationType.USER, "unsaved");
		Singleton.SiEventManager.RaiseSiEvent(EveryplayManager.EveryplayEventType.REC_SHOW);
		Assert.Equal("New Game", Everyplay.Metadata["level_name"]);
		Assert.Equal("guest", Everyplay.Metadata["creator"]);

		// No frame runs before the check, so recording has to stop inside ChangeScene itself.
		Singleton.SceneManager.ChangeScene(SceneManager.ESceneTypeExtended.MAIN_MENU);
		Assert.False(Everyplay.IsRecording());
	}
}
