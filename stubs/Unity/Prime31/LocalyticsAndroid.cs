// Stand-in for the Localytics Android plugin: keeps the session key, the events tagged and the screens.
using System.Collections.Generic;

/// <summary>
/// Localytics analytics. Nothing is sent; the session key, events and screens are kept.
/// </summary>
public static class LocalyticsAndroid
{
    private static readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

    private static readonly List<string> screens = new List<string>();

    /// <summary>
    /// The key of the started session, or null.
    /// </summary>
    public static string SessionAppKey { get; private set; }

    /// <summary>
    /// Whether the plugin logs.
    /// </summary>
    public static bool IsLoggingEnabled { get; private set; }

    /// <summary>
    /// The events tagged: name and attributes.
    /// </summary>
    public static IList<KeyValuePair<string, Dictionary<string, string>>> TaggedEvents
    {
        get { return events; }
    }

    /// <summary>
    /// The screens tagged.
    /// </summary>
    public static IList<string> TaggedScreens
    {
        get { return screens; }
    }

    /// <summary>
    /// Starts the analytics session.
    /// </summary>
    public static void startSession(string appKey)
    {
        SessionAppKey = appKey;
    }

    /// <summary>
    /// Turns the plugin's logging on or off.
    /// </summary>
    public static void setLoggingEnabled(bool loggingEnabled)
    {
        IsLoggingEnabled = loggingEnabled;
    }

    /// <summary>
    /// Tags an event with attributes.
    /// </summary>
    public static void tagEventWithAttributes(string eventName, Dictionary<string, string> attributes)
    {
        events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(attributes ?? new Dictionary<string, string>())));
    }

    /// <summary>
    /// Tags an event with attributes, report attributes and a customer value increase.
    /// </summary>
    public static void tagEventWithAttributesAndReportAttributes(string eventName, Dictionary<string, string> attributes, List<string> reportAttributes, long customerValueIncrease)
    {
        tagEventWithAttributes(eventName, attributes);
    }

    /// <summary>
    /// Tags a screen.
    /// </summary>
    public static void tagScreen(string screenName)
    {
        screens.Add(screenName);
    }
}
