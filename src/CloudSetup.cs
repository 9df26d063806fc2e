/// <summary>
/// Which of the game's servers this build talks to.
/// </summary>
public static class CloudSetup
{
	public static bool IsThisAProductionServer()
	{
		return true;
	}
}
