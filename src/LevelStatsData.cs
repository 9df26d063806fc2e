/// <summary>
/// Counts kept over the current run of levels.
/// </summary>
public class LevelStatsData
{
	public int LivesLostByCharacter;
}
