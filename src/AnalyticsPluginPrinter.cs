/*
 * Accepts the same calls as the Firebase sender but sends nothing; parameter pairs are only
 * concatenated into a local string, and a null dictionary throws at the foreach.
 */
using System.Collections.Generic;

public class AnalyticsPluginPrinter : AnalyticsPluginWrapper
{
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
