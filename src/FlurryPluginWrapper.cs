/*
 * Extends the event-logging base with Flurry session, timed-event and error calls, each with an
 * empty default body, so a subclass that doesn't override one silently ignores that call.
 */
using System.Collections.Generic;

public abstract class FlurryPluginWrapper : BIWrapper
{
    public virtual void StartSession(string apiKey)
    {
    }

    public virtual void LogEvent(string eventName, bool isTimed)
    {
    }

    public virtual void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
    }

    public virtual void EndTimedEvent(string eventName)
    {
    }

    public virtual void logError(string errorId, string message, string errorClass)
    {
    }
}
