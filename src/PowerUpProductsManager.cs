/*
 * Builds the shop's power-up products: one VIP subscription product per configured subscription,
 * plus an arsenal extra slots product when the player can buy it. Player updates and VIP
 * subscription changes rebuild the whole list, but only while no product acquisition is running.
 * The end of an acquisition, failed or successful, clears that flag, reports the finish and then
 * rebuilds once.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Configuration;

public sealed class PowerUpProductsManager : ShopProductsManager
{
    private readonly Player player;
    /// <summary>
    /// Set by any product's AcquiringStarted and cleared by its AcquireFailed or AcquireSucceeded;
    /// it holds back event-driven rebuilds in between.
    /// </summary>
    private bool isAcquiringInProgress;

    private readonly GameConfigProvider cfg = new GameConfigProvider();
    private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();

    public PowerUpProductsManager(Player player)
    {
        this.player = player;

        player.Updated += Player_Updated;
        player.VipSubscriptionChanged += Player_VipSubscriptionChanged;
    }

    public override void Update()
    {
        InitializeProducts();
        OnProductsUpdated();
    }

    public override IEnumerable<ShopProduct> GetProducts()
    {
        return shopProducts;
    }

    private bool IsArsenalExtraSlotsPurchaseAvailable(Army army)
    {
        // Slots that are already unlocked are never offered again.
        if (army.IsArsenalExtraSlotsUnlocked)
            return false;

        var arsenal = army.Arsenal;
        // Offered when the arsenal is unlocked, or when it is locked but its upgrade requirement
        // is met. A locked arsenal with the requirement unmet hides the product.
        var isVisible = !arsenal.IsLocked || arsenal.IsUpgradeRequirementSatisfied;

        return isVisible;
    }

    private void ClearProductsList()
    {
        shopProducts.Clear();
    }

    private void InitializeProducts()
    {
        ClearProductsList();

        var vipSubscriptionConfigs = cfg.GetVipSubscriptionConfigs();
        foreach (var vipSubscriptionConfig in vipSubscriptionConfigs)
        {
            var shopProduct = CreateVipSubscriptionProduct(vipSubscriptionConfig);
            shopProducts.Add(shopProduct);
        }

        // The check runs on every rebuild, so the product appears or disappears as the arsenal
        // state changes.
        if (IsArsenalExtraSlotsPurchaseAvailable(player.Army))
        {
            var shopProduct = CreateUnlockArsenalExtraSlotsProduct(player.Army);
            shopProducts.Add(shopProduct);
        }
    }

    private ShopProduct CreateVipSubscriptionProduct(VipSubscriptionConfig vipSubscriptionConfig)
    {
        var shopProduct = new VipSubscriptionProduct(AuthorizationController, player.VipSubscription, player, vipSubscriptionConfig);
        AddProductAcquiringEventHandlers(shopProduct);

        return shopProduct;
    }

    private ShopProduct CreateUnlockArsenalExtraSlotsProduct(Army army)
    {
        // The arsenal drives both the new-arrival marker and the product itself.
        var newArrivalMarker = new ArsenalExtraSlotsProductNewArrivalMarker(army.Arsenal);
        var shopProduct = new UnlockArsenalExtraSlotsProduct(newArrivalMarker, AuthorizationController, army.Arsenal);
        AddProductAcquiringEventHandlers(shopProduct);

        return shopProduct;
    }

    private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
    {
        shopProductAcquiring.AcquiringStarted += ShopProductAcquiring_AcquiringStarted;
        shopProductAcquiring.AcquireFailed += ShopProductAcquiring_AcquireFinished;
        shopProductAcquiring.AcquireSucceeded += ShopProductAcquiring_AcquireFinished;
    }

    private void Player_Updated()
    {
        if (!isAcquiringInProgress)
        {
            Update();
        }
    }

    private void Player_VipSubscriptionChanged(VipSubscriptionChangedEventArgs vipSubscriptionChangedEventArgs)
    {
        if (!isAcquiringInProgress)
        {
            Update();
        }
    }

    private void ShopProductAcquiring_AcquiringStarted(IProductAcquiring shopProductAcquiring)
    {
        isAcquiringInProgress = true;
        OnProductAcquiringStarted();
    }

    private void ShopProductAcquiring_AcquireFinished(IProductAcquiring shopProductAcquiring)
    {
        // The flag is cleared before Update, so neither this rebuild nor later event-driven ones
        // are held back.
        isAcquiringInProgress = false;
        OnProductAcquiringFinished();
        Update();
    }
}
