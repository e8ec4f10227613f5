/*
 * Buys a set amount of one player resource through the shop component and applies the server's
 * reply. StartAcquiring converts the resource type, sends the purchase and waits. A success reply
 * is logged to analytics, copied into local resources and reported as success. A login that
 * completes first is reported as failure. Both analytics helpers must run before SetResources,
 * because they compare the reply with the old local values.
 */
using Dranera.PocketTroopers.Gameplay.Components;

public sealed class AddPlayerResourceProductAcquiringFlow : ShopProductAcquiringFlow
{
    private readonly AuthorizationController authorizationController;
    private readonly IShopComponent shopComponent;
    private readonly PlayerResources resources;
    private readonly PlayerResourceType resourceType;
    private readonly int amount;

    public AddPlayerResourceProductAcquiringFlow(AuthorizationController authorizationController, IShopComponent shopComponent,
        PlayerResources resources, PlayerResourceType resourceType, int amount)
    {
        this.authorizationController = authorizationController;
        this.shopComponent = shopComponent;
        this.resources = resources;
        this.resourceType = resourceType;
        this.amount = amount;
    }

    public override void StartAcquiring()
    {
        var productResourceType = resourceType.ToProductResourceType();
        var operation = shopComponent.BuyResource(amount, productResourceType);

        // The login handler is attached before Send, so a login that finishes while the request is
        // pending still ends the flow as failed.
        authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        operation.Succeeded += Operation_Succeeded;
        operation.Send();
    }

    private void LogResourcePurchase(PlayerResourcesEventArgs e)
    {
        // If skill points rise in the reply, the reason is stars; otherwise it is cash. The cost
        // is the drop in real money: for example, 100 locally and 90 in the reply logs 10.
        AnalyticLogger.CoinsSpentReason reason = resources.SkillPoints < e.SkillPoints ? AnalyticLogger.CoinsSpentReason.Stars : AnalyticLogger.CoinsSpentReason.Cash;
        int cost = resources.Money.Real - e.Money.Real;
        AnalyticLogger.LogCoinsSpent(reason, cost);
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        authorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
        OnAcquireFailed();
    }

    private void Operation_Succeeded(PlayerResourcesEventArgs e)
    {
        authorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;

        LogResourcePurchase(e);
        LogResourcesIncome(e);
        resources.SetResources(e.Money, e.SkillPoints);

        OnAcquireSucceeded();
    }

    private void LogResourcesIncome(PlayerResourcesEventArgs e)
    {
        // Only gains are logged. For example, skill points going from 3 to 8 log 5 extra stars,
        // and an equal or lower value logs nothing.
        var differenceStars = e.SkillPoints - resources.SkillPoints;
        var differenceCash = e.Money.Virtual - resources.Money.Virtual;
        if (differenceStars > 0)
        {
            AnalyticLogger.LogStarsIncome(AnalyticLogger.StarsIncomeType.ExtraStars, differenceStars);
        }
        if (differenceCash > 0)
        {
            AnalyticLogger.LogCashIncome(AnalyticLogger.CashIncomeType.ExtraCash, differenceCash);
        }
    }
}
