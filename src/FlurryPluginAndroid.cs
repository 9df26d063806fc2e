/*
 * Android Flurry sender that forwards each call to the Prime31 FlurryAnalytics plugin. The untimed
 * overloads pass false for the timing flag, and an event started with isTimed true is closed by
 * calling EndTimedEvent with the same event name.
 */
using Prime31;
using System.Collections.Generic;

public class FlurryPluginAndroid : FlurryPluginWrapper
{
    public override void StartSession(string apiKey)
    {
        FlurryAnalytics.startSession(apiKey, true);
    }

    public override void LogEvent(string eventName)
    {
        FlurryAnalytics.logEvent(eventName, false);
    }

    public override void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        FlurryAnalytics.logEvent(eventName, parameters, false);
    }

    public override void LogEvent(string eventName, bool isTimed)
    {
        FlurryAnalytics.logEvent(eventName, isTimed);
    }

    public override void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        FlurryAnalytics.logEvent(eventName, parameters, isTimed);
    }

    public override void EndTimedEvent(string eventName)
    {
        FlurryAnalytics.endTimedEvent(eventName);
    }

    public override void logError(string errorId, string message, string errorClass)
    {
        // An error is reported when at least one of the three strings is non-empty; if all three
        // are null or empty, for example ("", null, ""), nothing is sent.
        if ((string.IsNullOrEmpty(errorId) == false) ||
            (string.IsNullOrEmpty(message) == false) ||
            (string.IsNullOrEmpty(errorClass) == false))
        {
            FlurryAnalytics.onError(errorId, message, errorClass);
        }
    }
}
