/*
 * Runs one in-app purchase. StartAcquiring subscribes to the store's started, failed and canceled
 * events, then opens a transaction for the product id. A started transaction hands its receipt to
 * a PurchaseConfirmationFlow, whose success or failure becomes this flow's result. A failed or
 * canceled transaction logs a warning and fails the flow. Whichever event comes first removes all
 * three handlers, so later store events do not reach this flow.
 */
using ClientScript.Shop;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Buys a product in the platform's store, then has the server confirm the purchase and credit
/// it; a purchase the store fails or the player cancels fails the flow.
/// </summary>
public sealed class InAppPurchaseProductAcquiringFlow : ShopProductAcquiringFlow
{
    private readonly AuthorizationController authorizationController;

    private readonly IPurchaseManager purchaseManager;

    private readonly IShopComponent shopComponent;

    private readonly Player player;

    private readonly string productId;

    public InAppPurchaseProductAcquiringFlow(
        AuthorizationController authorizationController,
        IPurchaseManager purchaseManager,
        IShopComponent shopComponent,
        Player player,
        string productId)
    {
        this.authorizationController = authorizationController;
        this.purchaseManager = purchaseManager;
        this.shopComponent = shopComponent;
        this.player = player;
        this.productId = productId;
    }

    public override void StartAcquiring()
    {
        // Handlers are attached before the transaction starts, so an event raised during
        // StartPurchaseTransaction itself is not missed.
        this.purchaseManager.PurchaseTransactionStarted += this.PurchaseManager_PurchaseTransactionStarted;
        this.purchaseManager.PurchaseTransactionFailed += this.PurchaseManager_PurchaseTransactionFinishedWithoutPurchase;
        this.purchaseManager.PurchaseTransactionCanceled += this.PurchaseManager_PurchaseTransactionFinishedWithoutPurchase;
        this.purchaseManager.StartPurchaseTransaction(this.productId);
    }

    private void RemoveEventHandlers()
    {
        this.purchaseManager.PurchaseTransactionStarted -= this.PurchaseManager_PurchaseTransactionStarted;
        this.purchaseManager.PurchaseTransactionFailed -= this.PurchaseManager_PurchaseTransactionFinishedWithoutPurchase;
        this.purchaseManager.PurchaseTransactionCanceled -= this.PurchaseManager_PurchaseTransactionFinishedWithoutPurchase;
    }

    private void PurchaseManager_PurchaseTransactionStarted(PurchaseTransactionStartedEventArgs e)
    {
        // Handlers are removed before confirmation starts, so a later failed or canceled event
        // cannot fail this flow a second time.
        this.RemoveEventHandlers();
        var confirmationFlow = new PurchaseConfirmationFlow(this.purchaseManager, this.shopComponent, this.authorizationController, this.player);
        confirmationFlow.ConfirmationSucceeded += this.OnAcquireSucceeded;
        confirmationFlow.ConfirmationFailed += this.OnAcquireFailed;
        confirmationFlow.ConfirmPurchase(e.Receipt);
    }

    private void PurchaseManager_PurchaseTransactionFinishedWithoutPurchase(string message)
    {
        Logger.LogWarning(string.Format("Purchase of {0} is not made: {1}", this.productId, message), "PURCHASE");
        this.RemoveEventHandlers();
        this.OnAcquireFailed();
    }
}
