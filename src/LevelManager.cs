/// <summary>
/// The current level. It is in play mode while the level's physics runs (between the PLAY and STOP
/// physics events).
/// </summary>
public class LevelManager
{
	private bool _isInPlayMode;

	/// <summary>The creation the current level shows; set when a level is launched.</summary>
	public ContentKey CreationID { get; set; }

	/// <summary>The current level's data, made new when a level is loaded.</summary>
	public LevelData Data { get; private set; }

	public LevelManager()
	{
		Singleton.SiEventManager.RegisterEventHandler<GameStateManager.GamePhysicsEvent>(OnPhysicsEvent);
		Singleton.SceneManager.OnLevelStaticManagers += OnLevelStaticManagers;
		Singleton.SceneManager.OnLevelStart += OnLevelStart;
	}

	/// <summary>Once the level has started, its terrain limit is reported to the HUD.</summary>
	private void OnLevelStart(SceneManager.LevelStatePhase phase)
	{
		if (phase == SceneManager.LevelStatePhase.POST)
		{
			Data.GridTerrainContainter.Report();
		}
	}

	private void OnLevelStaticManagers(SceneManager.LevelStatePhase phase)
	{
		if (phase == SceneManager.LevelStatePhase.BEFORE_LOAD)
		{
			Data = new LevelData(Singleton.DataViewer.LevelSettings.Get);
		}
	}

	private void OnPhysicsEvent(GameStateManager.GamePhysicsEvent evt)
	{
		_isInPlayMode = evt == GameStateManager.GamePhysicsEvent.PLAY;
	}

	public bool IsInPlayMode()
	{
		return _isInPlayMode;
	}
}
