/// <summary>
/// Declares the plain and string-parameter LogEvent overloads that each concrete sender must
/// implement.
/// </summary>
public abstract class BIWrapper
{
    public abstract void LogEvent(string eventName);
    public abstract void LogEvent(string eventName, System.Collections.Generic.Dictionary<string, string> parameters);
}
