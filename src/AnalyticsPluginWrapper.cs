/// <summary>
/// Adds level start and end hooks whose empty defaults make them no-ops unless overridden.
/// </summary>
public abstract class AnalyticsPluginWrapper : BIWrapper
{
    public virtual void StartLevel(string levelName)
    {
    }

    public virtual void EndLevel(string levelName, int score)
    {
    }
}
