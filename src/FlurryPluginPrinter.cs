/*
 * Flurry sender that sends nothing: session start and plain events return at once, parameter pairs
 * are only joined into a local string, and the timed and error calls use the wrapper's empty
 * defaults.
 */
using System.Collections.Generic;

public class FlurryPluginPrinter : FlurryPluginWrapper
{
    public override void StartSession(string apiKey)
    {
        return;
    }

    public override void LogEvent(string eventName)
    {
        return;
    }

    public override void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        string output = string.Empty;
        foreach (KeyValuePair<string, string> pair in parameters)
        {
            output += "Key = " + pair.Key + ", Value = " + pair.Value;
        }
    }
}
