/*
 * Sends a named analytics event with string key-value parameters.
 */
using System.Collections.Generic;

public interface IAnalyticSystem
{
    void LogEventWithParameters(string eventName, Dictionary<string, string> parameters);
}
