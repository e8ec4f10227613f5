/*
 * Reports sessions, four named events and purchases to the MAT SDK. The constructor initializes
 * the binding with the advertiser id and conversion key from configuration and then measures a
 * session, so every instance has opened a session before its first event.
 */
using System.Collections.Generic;

using Dranera.Unity.Common.Core;

using UnityEngine;

/// <summary>
/// Integration with MAT analytic system.
/// </summary>
public class MatLogger : IAnalyticSystem, IEcommerceAnalyticSystem
{
    #region IAnalyticSystem implementation

    /// <inheritdoc/>
    public MatLogger()
    {
        var credentials = ConfigurationManager<AppConfiguration>.Configuration.Credentials;
        MATSDK.MATBinding.Init(credentials.MatAdviserId, credentials.MatConversionKey);
        MATSDK.MATBinding.MeasureSession();
    }

    /// <summary>
    /// Parameters are ignored; only the event name reaches MAT.
    /// </summary>
    public void LogEventWithParameters(string eventName, Dictionary<string, string> parametrs)
    {
        this.LogEvent(eventName);
    }

    #endregion IAnalyticSystem implementation

    private void LogEvent(string eventName)
    {
        // Only the four names below are measured, and any other name, including a differently
        // cased one, is dropped silently.
        switch (eventName)
        {
            case "Login":
            {
                MATSDK.MATBinding.MeasureEvent("Login");
                break;
            }

            case "Registration":
            {
                MATSDK.MATBinding.MeasureEvent("Registration");
                break;
            }

            case "Tutorial Complete":
            {
                MATSDK.MATBinding.MeasureEvent("Tutorial Complete");
                break;
            }

            case "Engaged":
            {
                MATSDK.MATBinding.MeasureEvent("Engaged");
                break;
            }
        }
    }

    public void LogPurchase(string transactionID, string productName, string productSKU, double productPrice, Dictionary<string, string> parameters)
    {
        var matEvent = new MATSDK.MATEvent("Purchase");
        matEvent.eventItems = new MATSDK.MATItem[] {
        new MATSDK.MATItem()
        {
            // The purchase is modelled as a single item of quantity one, so unit price and revenue
            // both equal the full product price.
            name = productSKU,
            quantity = 1,
            unitPrice = productPrice,
            revenue=productPrice
        }};

        // A numeric SKU such as "1001" becomes event id 1001, while a non-numeric one like
        // "gems_pack" leaves the id unset and the SKU still names the item.
        int itemIDInt  = 0;
        if(int.TryParse(productSKU, out itemIDInt))
        {
            matEvent.id = itemIDInt;
        }
        matEvent.revenue = productPrice;
        matEvent.transactionState = 1;

        MATSDK.MATBinding.MeasureEvent(matEvent);
    }
}
