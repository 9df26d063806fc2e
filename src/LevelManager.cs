/// <summary>
/// The current level. It is in play mode while the level's physics runs (between the PLAY and STOP
/// physics events).
/// </summary>
public class LevelManager
{
	private bool _isInPlayMode;

	/// <summary>The creation the current level shows; set when a level is launched.</summary>
	public ContentKey CreationID { get; set; }

	public LevelManager()
	{
		Singleton.SiEventManager.RegisterEventHandler<GameStateManager.GamePhysicsEvent>(OnPhysicsEvent);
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
