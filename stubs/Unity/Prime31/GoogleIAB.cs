// Stand-in for Prime31's Google Play in-app billing plugin (GoogleIAB, GoogleIABManager): answers unpaid; only a test's own call pays for a purchase.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Google Play billing. No store is reached: the store sells the products a test adds with StandInAddProduct,
/// and a purchase fails unless a test paid for it first with StandInPayNextPurchase. Answers come through
/// GoogleIABManager's events.
/// </summary>
public static class GoogleIAB
{
    /// <summary>
    /// The response code of a purchase that was not paid (Google Play's BILLING_RESPONSE_RESULT_ERROR).
    /// </summary>
    public const int UnpaidResponseCode = 6;

    private static readonly List<GoogleSkuInfo> products = new List<GoogleSkuInfo>();

    private static readonly List<GooglePurchase> ownedPurchases = new List<GooglePurchase>();

    private static readonly List<string> paidSkus = new List<string>();

    private static bool initialized;

    /// <summary>
    /// Test hook: the store sells this product (queryInventory answers it when asked for its id).
    /// </summary>
    public static void StandInAddProduct(GoogleSkuInfo product)
    {
        products.RemoveAll(p => p.productId == product.productId);
        products.Add(product);
    }

    /// <summary>
    /// Test hook: the test pays for the next purchase of the product, which then succeeds.
    /// </summary>
    public static void StandInPayNextPurchase(string sku)
    {
        paidSkus.Add(sku);
    }

    /// <summary>
    /// Test hook: forgets products, payments and owned purchases.
    /// </summary>
    public static void StandInReset()
    {
        products.Clear();
        ownedPurchases.Clear();
        paidSkus.Clear();
        initialized = false;
    }

    /// <summary>
    /// Connects to billing with the app's public key; answers billingSupportedEvent.
    /// </summary>
    public static void init(string publicKey)
    {
        initialized = true;
        GoogleIABManager.OnBillingSupported();
    }

    /// <summary>
    /// Asks for the products with those ids and the purchases owned and not yet consumed.
    /// </summary>
    public static void queryInventory(string[] skus)
    {
        if (!initialized)
        {
            GoogleIABManager.OnQueryInventoryFailed("Billing is not initialized.");
            return;
        }

        List<GoogleSkuInfo> found = products.Where(p => skus != null && skus.Contains(p.productId)).ToList();
        GoogleIABManager.OnQueryInventorySucceeded(new List<GooglePurchase>(ownedPurchases), found);
    }

    /// <summary>
    /// Buys the product: succeeds only when a test paid for it, otherwise fails unpaid.
    /// </summary>
    public static void purchaseProduct(string sku)
    {
        purchaseProduct(sku, string.Empty);
    }

    /// <summary>
    /// Buys the product with a developer payload: succeeds only when a test paid for it, otherwise fails unpaid.
    /// </summary>
    public static void purchaseProduct(string sku, string developerPayload)
    {
        if (!initialized)
        {
            GoogleIABManager.OnPurchaseFailed("Billing is not initialized.", UnpaidResponseCode);
            return;
        }

        if (!paidSkus.Remove(sku))
        {
            GoogleIABManager.OnPurchaseFailed("The purchase of " + sku + " was not paid.", UnpaidResponseCode);
            return;
        }

        string orderId = "GPA.STANDIN-" + Guid.NewGuid().ToString("N");
        string token = Guid.NewGuid().ToString("N");
        long purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        string originalJson = JsonSerializer.Serialize(new Dictionary<string, object>
        {
            { "orderId", orderId },
            { "productId", sku },
            { "purchaseTime", purchaseTime },
            { "purchaseState", 0 },
            { "developerPayload", developerPayload ?? string.Empty },
            { "purchaseToken", token },
        });
        GooglePurchase purchase = new GooglePurchase
        {
            productId = sku,
            orderId = orderId,
            purchaseToken = token,
            purchaseTime = purchaseTime,
            developerPayload = developerPayload ?? string.Empty,
            originalJson = originalJson,
            signature = string.Empty,
        };
        ownedPurchases.Add(purchase);
        GoogleIABManager.OnPurchaseSucceeded(purchase);
    }

    /// <summary>
    /// Consumes an owned purchase of the product so it can be bought again.
    /// </summary>
    public static void consumeProduct(string sku)
    {
        GooglePurchase purchase = ownedPurchases.FirstOrDefault(p => p.productId == sku);
        if (purchase == null)
        {
            GoogleIABManager.OnConsumePurchaseFailed("No owned purchase of " + sku + " to consume.");
            return;
        }

        ownedPurchases.Remove(purchase);
        GoogleIABManager.OnConsumePurchaseSucceeded(purchase);
    }
}

/// <summary>
/// The billing plugin's events.
/// </summary>
public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;

    public static event Action<string> billingNotSupportedEvent;

    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;

    public static event Action<string> queryInventoryFailedEvent;

    public static event Action<GooglePurchase> purchaseSucceededEvent;

    public static event Action<string, int> purchaseFailedEvent;

    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

    public static event Action<string> consumePurchaseFailedEvent;

    internal static void OnBillingSupported()
    {
        if (billingSupportedEvent != null)
        {
            billingSupportedEvent();
        }
    }

    internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if (queryInventorySucceededEvent != null)
        {
            queryInventorySucceededEvent(purchases, skus);
        }
    }

    internal static void OnQueryInventoryFailed(string error)
    {
        if (queryInventoryFailedEvent != null)
        {
            queryInventoryFailedEvent(error);
        }
    }

    internal static void OnPurchaseSucceeded(GooglePurchase purchase)
    {
        if (purchaseSucceededEvent != null)
        {
            purchaseSucceededEvent(purchase);
        }
    }

    internal static void OnPurchaseFailed(string error, int response)
    {
        if (purchaseFailedEvent != null)
        {
            purchaseFailedEvent(error, response);
        }
    }

    internal static void OnConsumePurchaseSucceeded(GooglePurchase purchase)
    {
        if (consumePurchaseSucceededEvent != null)
        {
            consumePurchaseSucceededEvent(purchase);
        }
    }

    internal static void OnConsumePurchaseFailed(string error)
    {
        if (consumePurchaseFailedEvent != null)
        {
            consumePurchaseFailedEvent(error);
        }
    }
}

/// <summary>
/// A purchase owned on Google Play.
/// </summary>
public class GooglePurchase
{
    public string productId { get; set; }

    public string orderId { get; set; }

    public string purchaseToken { get; set; }

    public long purchaseTime { get; set; }

    public string developerPayload { get; set; }

    /// <summary>
    /// The purchase as Google Play's JSON.
    /// </summary>
    public string originalJson { get; set; }

    /// <summary>
    /// The signature of originalJson (empty: the stand-in signs nothing).
    /// </summary>
    public string signature { get; set; }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "<GooglePurchase> productId: {0}, orderId: {1}", this.productId, this.orderId);
    }
}

/// <summary>
/// A product sold on Google Play.
/// </summary>
public class GoogleSkuInfo
{
    public string productId { get; set; }

    public string title { get; set; }

    public string description { get; set; }

    /// <summary>
    /// The formatted price.
    /// </summary>
    public string price { get; set; }

    public string priceCurrencyCode { get; set; }

    /// <summary>
    /// The price in millionths of the currency unit.
    /// </summary>
    public long priceAmountMicros { get; set; }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "<GoogleSkuInfo> productId: {0}, price: {1}", this.productId, this.price);
    }
}
