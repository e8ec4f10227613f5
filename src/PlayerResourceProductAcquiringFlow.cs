/*
 * Buys a shop resource product by id and applies the server's reply. The product id in the reply
 * is looked up in the game config to get the resource type and name. The differences between the
 * reply and the current local resources are then logged. Next, the reply replaces local resources,
 * a collect sound for that resource type plays, and success is reported. A login that completes
 * before the reply reports failure instead.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Gameplay.Components;

public sealed class PlayerResourceProductAcquiringFlow : ShopProductAcquiringFlow
{
    private readonly AuthorizationController authorizationController;
    private readonly IShopComponent shopComponent;
    private readonly PlayerResources resources;
    private readonly string productId;

    public PlayerResourceProductAcquiringFlow(AuthorizationController authorizationController, IShopComponent shopComponent,
        PlayerResources resources, string productId)
    {
        this.authorizationController = authorizationController;
        this.shopComponent = shopComponent;
        this.resources = resources;
        this.productId = productId;
    }

    public override void StartAcquiring()
    {
        authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;

        var operation = shopComponent.BuyResourceProduct(productId);
        operation.Succeeded += BuyResourceProductOperation_Succeeded;
        operation.Send();
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        authorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
        OnAcquireFailed();
    }

    private void BuyResourceProductOperation_Succeeded(ResourceProductOperationEventArgs e)
    {
        authorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;

        ResourceProduct product = GetProduct(e.ProductId);
        PlayerResourceType resourceType = product.ResourceType.ToPlayerResourceType();

        // These differences must be taken before SetResources overwrites the local values. For
        // example, real money of 50 locally and 40 in the reply gives costCash 10, and skill
        // points going from 3 to 8 give incomeStars 5.
        int costCash = resources.Money.Real - e.Money.Real;
        int incomeStars = e.SkillPoints - resources.SkillPoints;
        int incomeCash = e.Money.Virtual - resources.Money.Virtual;

        LogProductPurchase(resourceType, product.Name, costCash);
        LogResourcesIncome(incomeStars, incomeCash);
        resources.SetResources(e.Money, e.SkillPoints);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.GetCollectResourceSFXKey(resourceType));
        OnAcquireSucceeded();
    }

    private ResourceProduct GetProduct(string id)
    {
        var gameConfigProvider = new GameConfigProvider();

        return gameConfigProvider.GetResourceProduct(id);
    }

    private void LogProductPurchase(PlayerResourceType resourceType, string productName, int coinsSpent)
    {
        AnalyticLogger.LogProductPurchase(resourceType.ToString(), productName, 0, 0, coinsSpent);
        LogCoinsSpent(coinsSpent, resourceType);
    }

    /// <summary>
    /// Each income is logged only when it rose, so equal or lower values log nothing.
    /// </summary>
    private void LogResourcesIncome(int starsIncome, int cashIncome)
    {
        if (starsIncome > 0)
        {
            AnalyticLogger.LogStarsIncome(AnalyticLogger.StarsIncomeType.Purchase, starsIncome);
        }

        if (cashIncome > 0)
        {
            AnalyticLogger.LogCashIncome(AnalyticLogger.CashIncomeType.Purchase, cashIncome);
        }
    }

    /// <summary>
    /// Logs only a positive real-money cost, and only for Cash and SkillPoints products. Any other
    /// resource type logs nothing here, though LogProductPurchase has already recorded the
    /// purchase.
    /// </summary>
    private void LogCoinsSpent(int amount, PlayerResourceType resourceType)
    {
        if (amount > 0)
        {
            AnalyticLogger.CoinsSpentReason? reason = null;
            switch (resourceType)
            {
                case PlayerResourceType.Cash:
                    reason = AnalyticLogger.CoinsSpentReason.Cash;
                    break;

                case PlayerResourceType.SkillPoints:
                    reason = AnalyticLogger.CoinsSpentReason.Stars;
                    break;

                default:
                    break;
            }

            if (reason != null)
            {
                AnalyticLogger.LogCoinsSpent(reason.Value, amount);
            }
        }
    }
}
