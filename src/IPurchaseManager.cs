using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

/// <summary>
/// The platform's store: loads the products the game sells, runs one purchase transaction at a
/// time, and queues the transactions the game has not confirmed yet (pending ones).
/// </summary>
public interface IPurchaseManager
{
    event Action<string> BillingIsNotSupported;

    event Action PurchasesLoaded;

    event Action<string> PurchasesFailedToBeLoaded;

    event Action<PurchaseTransactionStartedEventArgs> PurchaseTransactionStarted;

    event Action<PurchaseTransactionStartedEventArgs> RestoreTransactionStarted;

    event Action<string> PurchaseTransactionFailed;

    event Action<string> PurchaseTransactionCanceled;

    event Action PurchaseTransactionClosed;

    event Action RestoreTransactionsFinished;

    event Action<string> RestoreTransactionsFailed;

    bool IsTransactionInProgress { get; }

    bool HasPendingTransactions { get; }

    void Initialize();

    void LoadPurchases(string[] purchasesIds);

    IList<PurchaseRepresentationData> GetPurchases();

    void StartPendingPurchaseTransaction();

    void StartPurchaseTransaction(string purchaseId);

    void CloseCurrentPurchaseTransaction();

    void PostponeCurrentPurchaseTransaction();

    void RestoreTransactions();
}
