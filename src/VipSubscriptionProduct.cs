/*
 * Sells a VIP subscription, identified by its config Id, as a power-up shop product. While the
 * subscription is active, the price switches to the config's discount price and the description to
 * a renewal text; both description texts include the configured duration. A successful purchase
 * runs the base handling and then logs the purchase with the current price.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using System;
using Dranera.PocketTroopers;

public sealed class VipSubscriptionProduct : ShopProduct
{
    private readonly AuthorizationController authController;
    private readonly VipSubscription vipSubscription;
    private readonly Player player;
    private readonly VipSubscriptionConfig vipSubscriptionConfig;

    public override Price Price => GetPrice();
    public override string Name => GetName();
    public override string Description => GetDescription();

    public bool IsVipSubscriptionActive { get { return vipSubscription.IsActive; } }
    public TimeSpan Duration { get { return vipSubscriptionConfig.Duration; } }
    public double DiscountValue { get { return vipSubscriptionConfig.DiscountValuePercent; } }


    public VipSubscriptionProduct(AuthorizationController authController, VipSubscription vipSubscription, Player player, VipSubscriptionConfig vipSubscriptionConfig)
        : base(vipSubscriptionConfig.Id, ShopProductType.PowerUp, new ShopProductAlwaysNotNewMarker())
    {
        this.authController = authController;
        this.vipSubscription = vipSubscription;
        this.player = player;
        this.vipSubscriptionConfig = vipSubscriptionConfig;

    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new VipSubscriptionProductAcquiringFlow(this.authController, this.player, this.Id);
    }

    protected override void AcquiringFlow_AcquireSucceeded()
    {
        base.AcquiringFlow_AcquireSucceeded();

        // Price is read after the base handler has run, so it reflects the subscription state at
        // that point; the amount is cast to int.
        AnalyticLogger.LogProductPurchase("VIP", vipSubscriptionConfig.Id, 0, 0, (int)this.Price.Amount);
    }

    private string GetName()
    {
        return Loc.GetTranslation("PopupShop", vipSubscriptionConfig.Id);
    }

    private Price GetPrice()
    {
        Money priceValue = vipSubscriptionConfig.RegularPrice;
        // An active subscription means the purchase is a renewal, charged at DiscountPrice instead
        // of RegularPrice.
        if (vipSubscription.IsActive)
        {
            priceValue = vipSubscriptionConfig.DiscountPrice;
        }
        return Price.FromMoney(priceValue);
    }

    private string GetDescription()
    {
        string textKey = "VipSubscriptionDescription";
        // Checks the global game player's subscription, not the one passed to the constructor.
        if (GameContext.Game.Player.VipSubscription.IsActive) 
        {
            textKey = "VipSubscriptionRenewDescription";
        }

        var duration = vipSubscriptionConfig.Duration.ToLongSingleTimeComponentString(); 
        var description = Loc.GetTranslation("PopupShop", textKey);

        // The duration string fills the {0} placeholder of the translated text.
        return string.Format(description, duration);
    }
}
