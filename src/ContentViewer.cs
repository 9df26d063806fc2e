/// <summary>
/// Questions about creations.
/// </summary>
public class ContentViewer
{
	public bool IsTutorialKey(ContentKey key)
	{
		return key.Type == CreationType.TUTORIAL;
	}

	/// <summary>A tutorial creation opened in the creation tutorial.</summary>
	public bool IsCreateTutorial(ContentKey key)
	{
		return IsTutorialKey(key) && Singleton.SceneManager.GetSceneTypeExtended() == SceneManager.ESceneTypeExtended.CREATION_TUTORIAL;
	}
}
