/*
 * Forwards generic events, screen views and purchases to the Localytics Android binding. The
 * constructor starts a session with the configured id and enables the SDK's logging. Event
 * attributes are passed through unchanged.
 */
using System.Collections.Generic;

using Dranera.Unity.Common.Core;

using UnityEngine;

/// <summary>
/// Integration with Localytics analytic system.
/// </summary>
public class LocalyticsLogger : IAnalyticSystem, IEcommerceAnalyticSystem, IScreenLogger
{
    #region Public

    /// <inheritdoc/>
    public LocalyticsLogger()
    {
        var credentials = ConfigurationManager<AppConfiguration>.Configuration.Credentials;
        LocalyticsAndroid.startSession(credentials.LocalyticsId);
        LocalyticsAndroid.setLoggingEnabled(true);
    }

    #endregion Public

    #region IAnalyticSystem implementation

    public void LogEventWithParameters(string eventName, Dictionary<string, string> parametrs)
    {
        // The dictionary goes through unfiltered and uncapped, unlike the ten-parameter limit in
        // the Flurry logger.
        LocalyticsAndroid.tagEventWithAttributes(eventName, parametrs);
    }

    #endregion IAnalyticSystem implementation

    public void LogPurchase(
        string transactionID,
        string productName,
        string productSKU,
        double productPrice,
        Dictionary<string, string> parameters)
    {
        // Thanks to: http://wiki.localytics.com/doku.php?id=developer:telemetry_keys
        string eventName = "In-app Purchase";

        // Thanks to: http://wiki.localytics.com/doku.php?id=developer:android_integration.
        // Thanks to: http://wiki.localytics.com/doku.php?id=developer_integration:android:events
        int purchasePrice = (int)(productPrice * 100);

        // Passed empty, so the purchase carries no extra report attributes.
        List<string> customerValeAttrs = new List<string>();
        // The customer value is the price in whole cents, cut toward zero by the int cast: a price
        // of 2.5 becomes 250, and any fraction of a cent is lost.
        LocalyticsAndroid.tagEventWithAttributesAndReportAttributes(eventName, parameters, customerValeAttrs, (long)purchasePrice);
    }

    public void LogScreen(string screenName)
    {
        LocalyticsAndroid.tagScreen(screenName);
    }
}
