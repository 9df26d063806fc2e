/*
 * Forwards events to Firebase Analytics, turning string-keyed parameter dictionaries into Firebase
 * Parameter arrays; level start and end calls record nothing.
 */
using System.Collections.Generic;
using Firebase.Analytics;

public class AnalyticsPlugin : AnalyticsPluginWrapper
{
    public override void LogEvent(string eventName)
    {
        FirebaseAnalytics.LogEvent(eventName);
    }

    public override void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        List<Parameter> firebaseParams = new List<Parameter>();
        // An empty dictionary yields an empty array, and a null one throws at the foreach.
        foreach (KeyValuePair<string, string> pair in parameters)
        {
            firebaseParams.Add(new Parameter(pair.Key, pair.Value));
        }

        FirebaseAnalytics.LogEvent(
            eventName,
            firebaseParams.ToArray()
        );
    }

    public override void StartLevel(string levelName)
    {
        return;
    }

    public override void EndLevel(string levelName, int score)
    {
        return;
    }
}
