/*
 * Acquires a chest product by asking chest progress to supply chests from one provider, then
 * reports the outcome. A supply success reports success. A login that completes while the request
 * is pending reports failure. Each handler removes both subscriptions before reporting, so only
 * the first outcome counts.
 */
using Dranera.PocketTroopers.Gameplay.Components;

public class ChestProductAcquiringFlow : ShopProductAcquiringFlow
{
    private readonly AuthorizationController authorizationController;
    private readonly ChestProgress chestProgress;
    private readonly string chestProviderId;

    public ChestProductAcquiringFlow(AuthorizationController authorizationController,
        ChestProgress chestProgress,
        string chestProviderId)
    {
        this.authorizationController = authorizationController;
        this.chestProgress = chestProgress;
        this.chestProviderId = chestProviderId;
    }

    public override void StartAcquiring()
    {
        // Handlers are attached before the supply request, so a success raised during SupplyChests
        // itself is not missed.
        AddEventHandlers();
        chestProgress.SupplyChests(chestProviderId);
    }

    private void AddEventHandlers()
    {
        authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        chestProgress.SupplySucceeded += ChestProgress_SupplySucceeded;
    }

    private void RemoveEventHandlers()
    {
        authorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
        chestProgress.SupplySucceeded -= ChestProgress_SupplySucceeded;
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        RemoveEventHandlers();
        OnAcquireFailed();
    }

    private void ChestProgress_SupplySucceeded()
    {
        RemoveEventHandlers();
        OnAcquireSucceeded();
    }
}
