/*
 * Logs a purchase with its transaction, product, price and extra string parameters.
 */
using System.Collections.Generic;
public interface IEcommerceAnalyticSystem
{
    void LogPurchase(string transactionID, string productName, string productSKU, double productPrice, Dictionary<string, string> parameters);
}
