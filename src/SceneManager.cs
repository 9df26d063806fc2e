/// <summary>
/// The game's scenes. Changing the scene finishes the current level and loads the next one, which
/// starts on the next frame; the managers follow through OnLevelStaticManagers, the level's own
/// objects through OnLevelStart and OnLevelFinish, each raised once per phase in order.
/// </summary>
public class SceneManager
{
	public enum ESceneType
	{
		SCENE_NONE,
		SCENE_MENU,
		SCENE_GAME,
		SCENE_MESSAGE
	}

	public enum ESceneTypeExtended
	{
		UNSET,
		MAIN_MENU,
		PLAY_TUTORIAL,
		PLAY_COMMUNITY,
		PLAY_USER_LEVEL_PRIVATE,
		CREATION_CHALLANGE,
		CREATION_TUTORIAL,
		CREATE,
		MESSAGE
	}

	public enum LevelStatePhase
	{
		BEFORE_LOAD,
		ENTER,
		BEGIN,
		START,
		END,
		POST
	}

	public delegate void LevelStateCallback(LevelStatePhase phase);

	public event LevelStateCallback OnLevelStaticManagers;
	public event LevelStateCallback OnLevelStart;
	public event LevelStateCallback OnLevelFinish;

	private ESceneTypeExtended _scene = ESceneTypeExtended.UNSET;
	private UnityEngine.Coroutine _levelStart;

	public ESceneTypeExtended GetSceneTypeExtended()
	{
		return _scene;
	}

	public ESceneType GetSceneType()
	{
		switch (_scene)
		{
		case ESceneTypeExtended.UNSET:
			return ESceneType.SCENE_NONE;
		case ESceneTypeExtended.MAIN_MENU:
			return ESceneType.SCENE_MENU;
		case ESceneTypeExtended.MESSAGE:
			return ESceneType.SCENE_MESSAGE;
		default:
			return ESceneType.SCENE_GAME;
		}
	}

	public void ChangeScene(ESceneTypeExtended scene)
	{
		if (_scene != ESceneTypeExtended.UNSET)
		{
			for (LevelStatePhase phase = LevelStatePhase.BEGIN; phase <= LevelStatePhase.POST; phase++)
			{
				if (OnLevelFinish != null) OnLevelFinish(phase);
			}
			if (OnLevelStaticManagers != null) OnLevelStaticManagers(LevelStatePhase.END);
		}
		DebugUtils.Log("Scene: " + scene);
		_scene = scene;
		for (LevelStatePhase phase = LevelStatePhase.BEFORE_LOAD; phase <= LevelStatePhase.START; phase++)
		{
			if (OnLevelStaticManagers != null) OnLevelStaticManagers(phase);
		}
		if (_levelStart != null)
		{
			Singleton.Instance.StopCoroutine(_levelStart);
		}
		_levelStart = Singleton.Instance.StartCoroutine(StartLevel());
	}

	/// <summary>The level starts on the next frame, once the objects of its scene have started.</summary>
	private System.Collections.IEnumerator StartLevel()
	{
		yield return null;
		_levelStart = null;
		for (LevelStatePhase phase = LevelStatePhase.BEGIN; phase <= LevelStatePhase.POST; phase++)
		{
			if (OnLevelStart != null) OnLevelStart(phase);
		}
	}

	/// <summary>
	/// Leaves the game for the message scene, which tells the player that the application must be
	/// restarted (used when the saved data was tampered with).
	/// </summary>
	public void ChangeToMsgSceneApplicationHack()
	{
		ChangeScene(ESceneTypeExtended.MESSAGE);
	}
}
