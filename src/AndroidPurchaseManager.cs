/*
 * Drives in-app purchases on Android through the static GoogleIAB calls and the GoogleIABManager
 * callbacks, and turns them into the IPurchaseManager events. The expected order is Initialize,
 * then LoadPurchases; purchase requests are sent only after the inventory query succeeds.
 * Purchases reported by the inventory query and each newly succeeded purchase go into a first-in,
 * first-out queue, and at most one of them at a time is the current transaction. The current
 * transaction is handed to listeners through PurchaseTransactionStarted, then either closed by
 * consuming it in the store or postponed. The next queued purchase starts only when
 * StartPendingPurchaseTransaction is called again, or when a new purchase succeeds while no
 * transaction is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;

public sealed class AndroidPurchaseManager : IPurchaseManager
{
    /// <summary>
    /// Members take the implicit values 0 to 6 in declaration order, and the purchase-failure
    /// handler casts the raw integer code onto them, so this order must not change. Only
    /// UserCanceled (1) gets its own branch.
    /// </summary>
    private enum ResponseCode
    {
        Ok,
        UserCanceled,
        ServiceUnavailable,
        BillingUnavailable,
        ItemUnavailable,
        DeveloperError,
        Error
    }

    /// <summary>
    /// Holds purchases awaiting delivery, oldest first. It is fed by the inventory query and by
    /// successful purchases, and drained one entry at a time into currentTransaction.
    /// </summary>
    private readonly Queue<GooglePurchase> transactionsQueue;
    /// <summary>
    /// Starts as Failed, so purchase requests are refused until an inventory query succeeds. It is
    /// set to RequestSent while a query is outstanding.
    /// </summary>
    private MarketTransactionState currentProductListReceivedState = MarketTransactionState.Failed;

    /// <summary>
    /// Non-null from the moment it is dequeued until consumption succeeds or fails, or until it is
    /// postponed; IsTransactionInProgress reads this field.
    /// </summary>
    private GooglePurchase currentTransaction;
    private string[] productIdentifiers;
    /// <summary>
    /// Replaced with a new list on each successful inventory query, so a reference obtained earlier
    /// from GetPurchases keeps the old contents.
    /// </summary>
    private List<PurchaseRepresentationData> purchases = new List<PurchaseRepresentationData>();

    private string base64ApiKey;

    public event Action<string> BillingIsNotSupported;
    public event Action PurchasesLoaded;
    public event Action<string> PurchasesFailedToBeLoaded;
    public event Action<PurchaseTransactionStartedEventArgs> PurchaseTransactionStarted;
    public event Action<PurchaseTransactionStartedEventArgs> RestoreTransactionStarted;
    public event Action<string> PurchaseTransactionFailed;
    public event Action<string> PurchaseTransactionCanceled;
    public event Action PurchaseTransactionClosed;
    public event Action RestoreTransactionsFinished;
    public event Action<string> RestoreTransactionsFailed;

    public bool IsTransactionInProgress { get { return currentTransaction != null; } }
    public bool HasPendingTransactions { get { return transactionsQueue.Count > 0; } }

    private bool IsProductListReceived { get { return currentProductListReceivedState == MarketTransactionState.Successful; } }

    /// <summary>
    /// The store callbacks are subscribed here, before Initialize, so the handlers are already
    /// attached when the billing service starts.
    /// </summary>
    public AndroidPurchaseManager(string base64ApiKey)
    {
        this.base64ApiKey = base64ApiKey;
        const int defaultCapacity = 4;
        transactionsQueue = new Queue<GooglePurchase>(defaultCapacity);
        AddGoogleEventsHandlers();
    }
    public void Initialize()
    {

GoogleIAB.init(base64ApiKey);
    }

    public void LoadPurchases(string[] purchasesIds)
    {
        // The newline-joined list is built only for the log message. An empty array logs an empty
        // list and still sends the query.
        string idsList = string.Empty;
        foreach (string id in purchasesIds)
        {
            idsList += id + "\n";
        }
        
        Logger.Log(string.Format("Send request to Google server to load purchases with IDs:\n {0}", idsList), LogTags.PURCHASE);
        productIdentifiers = purchasesIds;
        ReceiveProductsFromServer(productIdentifiers);
    }

    public IList<PurchaseRepresentationData> GetPurchases()
    {
        // Returns the live list, which stays empty until the first successful inventory query.
        return purchases;
    }

    public void StartPendingPurchaseTransaction()
    {
        // Starts nothing when a transaction is already current or the queue is empty, which keeps
        // at most one transaction current.
        if (HasPendingTransactions && !IsTransactionInProgress)
        {
            currentTransaction = transactionsQueue.Dequeue();
            var transactionInfo = string.Format("Dequeue next transaction. Transactions left: {4}. Product ID: {0}; Transaction ID: {1}; Receipt: {2}, Quantity: {3}", currentTransaction.productId, currentTransaction.orderId, currentTransaction.purchaseToken, 1, transactionsQueue.Count);
            Logger.Log(transactionInfo, LogTags.PURCHASE);
            // The receipt passed to listeners is the store's original JSON followed by its
            // signature. The receipt's TransactionId is the product id, not the order id.
            var receipt = new object[] { currentTransaction.originalJson, currentTransaction.signature };
            var args = new PurchaseTransactionStartedEventArgs(currentTransaction.productId, receipt);
            OnPurchaseTransactionStarted(args);
        }
    }

    /// <summary>
    /// Refused with PurchaseTransactionFailed while the product list state is RequestSent or
    /// Failed. When the request is sent, its outcome arrives later through the purchase callbacks.
    /// </summary>
    public void StartPurchaseTransaction(string purchaseId)
    {
        if (IsProductListReceived)
        {
            PurchaseProduct(purchaseId);
        }
        else
        {
            Logger.LogError(string.Format("List of purchases is not received yet."), LogTags.PURCHASE);
            OnPurchaseTransactionFailed("List of purchases is not received yet.");
        }
    }

    public void CloseCurrentPurchaseTransaction()
    {
        if (!IsTransactionInProgress)
        {
            Logger.LogWarning(string.Format("No transaction to be finished"), LogTags.PURCHASE);
            return;
        }
        Logger.Log(string.Format("Consume product with id: {0}", currentTransaction.productId), LogTags.PURCHASE);
        // Consumption is keyed by product id and completes asynchronously. currentTransaction
        // stays set until the consume callback clears it, so IsTransactionInProgress remains true
        // in the meantime.
        GoogleIAB.consumeProduct(currentTransaction.productId);
    }

    public void PostponeCurrentPurchaseTransaction()
    {
        if (IsTransactionInProgress)
        {
            Logger.LogWarning(string.Format("Postpone current purchase transaction {0}", currentTransaction.productId), LogTags.PURCHASE);
            // The postponed purchase is only dropped as the current transaction; it is not put
            // back into the queue.
            RemoveCurrentTransaction();
        }
    }

    public void RestoreTransactions()
    {
        // Restore is not available here, so callers get NotSupportedException instead of restore
        // events.
        throw new NotSupportedException("Restore purchases is not supported on the android platform.");
    }

    /// <summary>
    /// Looks up the title among the loaded products. An unknown id, or a list that has not been
    /// loaded, yields an empty string.
    /// </summary>
    private string GetProductName(string sku)
    {
        foreach (var purchase in purchases)
        {
            if (purchase.Id == sku)
            {
                return purchase.Title;
            }
        }
        return string.Empty;
    }

    private void InitializePendingTransactions(List<GooglePurchase> googlePurchases)
    {
        // Entries are appended after anything already queued, so a purchase reported by two loads
        // is queued twice.
        foreach (GooglePurchase purchase in googlePurchases)
        {
            transactionsQueue.Enqueue(purchase);
        }
    }

    private void AddGoogleEventsHandlers()
    {
        GoogleIABManager.billingNotSupportedEvent += GoogleIABManager_BillingNotSupportedEvent;
        GoogleIABManager.billingSupportedEvent += GoogleIABManager_BillingSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += GoogleIabManager_OnQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += GoogleIabManager_OnQueryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += GoogleIabManager_OnPurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += GoogleIabManager_OnPurchaseFailedEvent;
        GoogleIABManager.consumePurchaseFailedEvent += GoogleIabManager_OnConsumePurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += GoogleIabManager_OnConsumePurchaseSucceededEvent;
    }

    private void PurchaseProduct(string identifier)
    {
        Logger.Log(string.Format("Send request to Google server to make purchase of item with id {0}", identifier), LogTags.PURCHASE);
        GoogleIAB.purchaseProduct(identifier);
    }

    private void InitializePurchases(List<GoogleSkuInfo> products)
    {
        // Builds a fresh list sized to the product count rather than appending, so products from
        // an earlier load are dropped.
        purchases = new List<PurchaseRepresentationData>(products.Count);

        foreach (GoogleSkuInfo product in products)
        {
            PurchaseRepresentationData purchase = CreatePurchase(product);
            purchases.Add(purchase);
        }
    }

    private PurchaseRepresentationData CreatePurchase(GoogleSkuInfo product)
    {
        // Null or empty store fields become empty strings, so these five values are never null in
        // the representation.
        string id = string.IsNullOrEmpty(product.productId) ? string.Empty : product.productId;
        string title = string.IsNullOrEmpty(product.title) ? string.Empty : product.title;
        string description = string.IsNullOrEmpty(product.description) ? string.Empty : product.description;
        string price = string.IsNullOrEmpty(product.price) ? string.Empty : product.price;
        string currency = string.IsNullOrEmpty(product.priceCurrencyCode) ? string.Empty : product.priceCurrencyCode;

        var purchase = new PurchaseRepresentationData(id, title, description, price, currency);

        // priceAmountMicros only reaches the log; the stored price is the store's formatted
        // string.
        LogPurchaseCreation(purchase, product.priceAmountMicros, product.priceCurrencyCode);

        return purchase;
    }

    private void LogPurchaseCreation(PurchaseRepresentationData purchase, long priceAmountMicros, string priceCurrencyCode)
    {
        string logMessage = string.Format("{0}; PriceAmoumtMicros: {1}, PriceCurrecyCode: {2}", purchase, priceAmountMicros, priceCurrencyCode);

        // An incomplete product is only logged as a warning; it is still added to the list.
        if (IsPurchaseValid(purchase))
        {
            Logger.Log(logMessage, LogTags.PURCHASE);
        }
        else
        {
            Logger.LogWarning("BAD PURCHASE " + logMessage, LogTags.PURCHASE);
        }
    }

    private bool IsPurchaseValid(PurchaseRepresentationData purchase)
    {
        return !string.IsNullOrEmpty(purchase.Id)
            && !string.IsNullOrEmpty(purchase.Title)
            && !string.IsNullOrEmpty(purchase.FormatedPrice)
            && !string.IsNullOrEmpty(purchase.Description)
            && !string.IsNullOrEmpty(purchase.CurrencySymbol);
    }

    private void ReceiveProductsFromServer(string[] identifiers)
    {
        currentProductListReceivedState = MarketTransactionState.RequestSent;
        GoogleIAB.queryInventory(identifiers);
    }
    private void RemoveCurrentTransaction()
    {
        currentTransaction = null;
    }

    /// <summary>
    /// Fires after a consume request succeeds. The current transaction is cleared before
    /// PurchaseTransactionClosed is raised, so a listener can start the next pending transaction
    /// from that event.
    /// </summary>
    private void GoogleIabManager_OnConsumePurchaseSucceededEvent(GooglePurchase transaction)
    {
        RemoveCurrentTransaction();
        string transactionInfo = string.Format("Purchase SUCCEDED. Transaction info further. Product ID: {0}; Transaction ID: {1}; Receipt: {2}, Quantity: {3}", transaction.productId, transaction.orderId, transaction.purchaseToken, 1);
        Logger.Log(transactionInfo, LogTags.PURCHASE);
        OnPurchaseTransactionClosed();

        var configProvider = new GameConfigProvider();
        // The content type comes from the game config by product id, not from the store data. The
        // analytics name falls back to an empty string when the product is not in the loaded list.
        var purchase = configProvider.GetPurchase(transaction.productId);
        AnalyticLogger.LogInAppPurchase(transaction.orderId, transaction.productId, GetProductName(transaction.productId), purchase.ContentType);
        AnalyticLogger.LogProductPurchase(purchase.ContentType.ToString(), GetProductName(transaction.productId), 0, 0, 0);
        // Only Gold purchases also report coin income, using the config's GoldContent amount.
        if(purchase.ContentType == InAppPurchaseContentType.Gold)
        {
            AnalyticLogger.LogCoinsIncome(AnalyticLogger.CoinsIncomeType.InApp, purchase.GoldContent);
        }
    }

    private void GoogleIabManager_OnConsumePurchaseFailedEvent(string message)
    {
        Logger.Log(string.Format("Purchase has been FAILED. Message: {0}", message), LogTags.PURCHASE);
        // Clears the current transaction and reports through the same PurchaseTransactionFailed
        // event that purchase failures use.
        RemoveCurrentTransaction();
        OnPurchaseTransactionFailed(message);
    }

    private void GoogleIabManager_OnPurchaseFailedEvent(string message, int responseCode)
    {
        // Example: code 1 maps to UserCanceled and raises PurchaseTransactionCanceled. Codes 0 and
        // 2 to 6, or an out-of-range value such as 7, fall to default and raise
        // PurchaseTransactionFailed. currentTransaction is not touched, since a purchase request
        // does not set it.
        var responseCodeValue = (ResponseCode)responseCode;
        switch (responseCodeValue)
        {
            case ResponseCode.UserCanceled:
                Logger.Log(string.Format(@"Purchase has been Canceled. Message: ""{0}"" {1}", responseCode, message), LogTags.PURCHASE);
                OnPurchaseTransactionCanceled(message);
                break;

            default:
                Logger.Log(string.Format(@"Purchase has been FAILED. Message: ""{0}"" {1}", responseCode, message), LogTags.PURCHASE);
                OnPurchaseTransactionFailed(message);
                break;
        }
    }

    private void GoogleIabManager_OnPurchaseSucceededEvent(GooglePurchase transaction)
    {
        // The purchase is always enqueued first; if nothing is current,
        // StartPendingPurchaseTransaction then dequeues the oldest entry. Example: with A queued
        // from inventory and no current transaction, a new purchase B is queued behind A and A is
        // started, so B waits.
        transactionsQueue.Enqueue(transaction);

        if (IsTransactionInProgress)
        {
            var transactionInfo = string.Format("Player accepted purchase. PUT IN QUEUE transaction. Current queue capacity: {4}. Product ID: {0}; Transaction ID: {1}; Receipt: {2}, Quantity: {3}", transaction.productId, transaction.orderId, transaction.purchaseToken, 1, transactionsQueue.Count);
            Logger.Log(transactionInfo, LogTags.PURCHASE);
        }
        else
        {
            Logger.Log("Player accepted purchase. START transaction.", LogTags.PURCHASE);
            StartPendingPurchaseTransaction();
        }
    }

    private void GoogleIabManager_OnQueryInventoryFailedEvent(string errorMessage)
    {
        Logger.Log(string.Format("Products list has failed to be received from Google server. Message: {0}", errorMessage), LogTags.PURCHASE);
        currentProductListReceivedState = MarketTransactionState.Failed;
        OnPurchasesFailedToBeLoaded(errorMessage);
    }

    private void GoogleIabManager_OnQueryInventorySucceededEvent(List<GooglePurchase> googlePurchases, List<GoogleSkuInfo> googleSkuInfos)
    {
        Logger.Log(string.Format("Products list ({0} items) successfully received from the Google server.", googleSkuInfos.Count), LogTags.PURCHASE);
        // The state is set to Successful and the product list is rebuilt before pending purchases
        // are queued and PurchasesLoaded is raised. Listeners of that event can therefore already
        // start purchases and read titles.
        currentProductListReceivedState = MarketTransactionState.Successful;
        InitializePurchases(googleSkuInfos);
        InitializePendingTransactions(googlePurchases);
        OnPurchasesLoaded();
    }

    private void GoogleIABManager_BillingSupportedEvent()
    {
        Logger.Log(string.Format("Billing supported."), LogTags.PURCHASE);
    }

    private void GoogleIABManager_BillingNotSupportedEvent(string message)
    {
        Logger.Log(string.Format("Billing not supported. Message: {0}", message), LogTags.PURCHASE);
        OnBillingIsNotSupported(message);
    }

    private void OnBillingIsNotSupported(string message)
    {
        // Copying the delegate to a local before the null check means an unsubscribe between the
        // check and the call cannot lead to invoking null. The other On methods follow the same
        // pattern.
        var handler = BillingIsNotSupported;
        if (handler != null) handler(message);
    }

    private void OnPurchasesLoaded()
    {
        var handler = PurchasesLoaded;
        if (handler != null) handler();
    }

    private void OnPurchasesFailedToBeLoaded(string errorMessage)
    {
        var handler = PurchasesFailedToBeLoaded;
        if (handler != null) handler(errorMessage);
    }

    private void OnPurchaseTransactionStarted(PurchaseTransactionStartedEventArgs e)
    {
        var handler = PurchaseTransactionStarted;
        if (handler != null) handler(e);
    }

    private void OnPurchaseTransactionFailed(string error)
    {
        var handler = PurchaseTransactionFailed;
        if (handler != null) handler(error);
    }

    private void OnPurchaseTransactionCanceled(string message)
    {
        var handler = PurchaseTransactionCanceled;
        if (handler != null) handler(message);
    }

    private void OnPurchaseTransactionClosed()
    {
        var handler = PurchaseTransactionClosed;
        if (handler != null) handler();
    }
}
