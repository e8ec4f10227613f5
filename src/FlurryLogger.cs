/*
 * Filters and caps event parameters before forwarding them to the Flurry Android binding, after
 * the constructor opens a session with the Flurry id read from the app configuration. Each event
 * keeps at most ten non-null parameters whose keys are not on a fixed exclusion list.
 */
using System.Collections.Generic;

using Dranera.Unity.Common.Core;

using UnityEngine;

/// <summary>
/// Integration with Flurry analytic system.
/// </summary>
/// <remarks>
/// Thanks to: http://wiki.flurry.com/index.php?title=Android_Legacy#Start_a_User_Session.
/// </remarks>
public class FlurryLogger : IAnalyticSystem
{
    /// <summary>
    /// Restriction from Flurry.
    /// </summary>
    /// <remarks>
    /// Thanks to:
    /// https://developer.yahoo.com/flurry/docs/android/guide/CustomizeAppFeatures/CustomEvents/.
    /// </remarks>
    private const int MAX_PARAMETERS_COUNT = 10;

    /// <summary>
    /// The session starts as soon as the logger is constructed, so an instance can log events as
    /// soon as it exists.
    /// </summary>
    public FlurryLogger()
    {
        var credentials = ConfigurationManager<AppConfiguration>.Configuration.Credentials;
        this.StartSession(credentials.FlurryId);
    }
    private bool NeededParamter(string key)
    {
        // Returns false for the listed keys, which are dropped from every Flurry event; any other
        // key, including an unknown one, is kept.
        switch (key)
        {
            case "Timestamp_days":
            case "Timestamp_weeks":
            case "Timestamp_months":
            case "WeeksPassed":
            case "PlayerID":
            case "ApplicationType":
            case "IAP_avg_rate":
            case "TrainingSpaceLevel":
            case "StrongBoxLevel":
            case "BattlesCount":
            case "PlayerRating":
                {
                    return false;
                }
            default:
                {
                    return true;
                }
        }
    }

    public void LogEventWithParameters(string eventName, Dictionary<string, string> parametrs)
    {
        var gatheredParameters = new Dictionary<string, string>();

        int usedParametersCount = 0;

        foreach (var parameterPair in parametrs)
        {
            if (!NeededParamter(parameterPair.Key))
            {
                continue;
            }

            if (parameterPair.Value == null)
            {
                continue;
            }

            // Keys past the limit are warned about and skipped rather than sent, and which ones
            // survive depends on the dictionary's enumeration order: with twelve usable pairs, the
            // last two enumerated are dropped.
            if (usedParametersCount >= MAX_PARAMETERS_COUNT)
            {
                Logger.LogWarning(string.Format("Can't log flurry parameter {0}. Max parameters count reached.", parameterPair.Key));
                continue;
            }

            gatheredParameters.Add(parameterPair.Key, parameterPair.Value);
            usedParametersCount++;
        }

        FlurryAndroid.logEvent(eventName, gatheredParameters);
    }

    private void StartSession(string apiKey)
    {
        Logger.Log("Initializing flurry statistics.", "ANALYTIC_SYSTEM");
        FlurryAndroid.onStartSession(apiKey, false, false);
    }
}
