// Stand-in for Prime31's Flurry Android plugin: keeps the session key and the events logged.
using System.Collections.Generic;

/// <summary>
/// Flurry analytics. Nothing is sent; the session key and the events are kept.
/// </summary>
public static class FlurryAndroid
{
    private static readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

    /// <summary>
    /// The key of the started session, or null.
    /// </summary>
    public static string SessionApiKey { get; private set; }

    /// <summary>
    /// The events logged: name and parameters.
    /// </summary>
    public static IList<KeyValuePair<string, Dictionary<string, string>>> LoggedEvents
    {
        get { return events; }
    }

    /// <summary>
    /// Starts the analytics session.
    /// </summary>
    public static void onStartSession(string apiKey, bool initializeInAppPurchase, bool enableTestAds)
    {
        SessionApiKey = apiKey;
    }

    /// <summary>
    /// Logs an event with its parameters.
    /// </summary>
    public static void logEvent(string eventName, Dictionary<string, string> parameters)
    {
        events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(parameters ?? new Dictionary<string, string>())));
    }
}
