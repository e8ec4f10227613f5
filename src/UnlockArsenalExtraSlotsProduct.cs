/*
 * Sells the unlock of extra arsenal slots as a power-up shop product. The slot count is read from
 * game configuration once, at construction, while the price is read from configuration on every
 * access. A successful purchase runs the base handling and then logs an analytics event with the
 * price amount.
 */
using System.Globalization;
using Dranera.PocketTroopers.Common;

public sealed class UnlockArsenalExtraSlotsProduct : ShopProduct
{
    private readonly AuthorizationController authController;
    private readonly Arsenal arsenal;
    private readonly int parameterValue;
    private readonly GameConfigProvider gameConfiguration;

    public override Price Price => GetPrice();
    public override string Name => GetName();
    public override string Description => GetDescription();

    /// <summary>
    /// Formatted with the invariant culture so the digits do not depend on the device locale.
    /// </summary>
    public string ParameterValue { get { return parameterValue.ToString(CultureInfo.InvariantCulture); } }

    public UnlockArsenalExtraSlotsProduct(ShopProductNewArrivalMarker newArrivalMarker, AuthorizationController authController, Arsenal arsenal)
        : base(string.Empty, ShopProductType.PowerUp, newArrivalMarker)
    {
        this.authController = authController;
        this.arsenal = arsenal;
        this.gameConfiguration = new GameConfigProvider();
        // Cached here, so ParameterValue keeps this count even if configuration changes later.
        this.parameterValue = this.gameConfiguration.GetArsenalExtraSlotsCount();
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new UnlockArsenalExtraSlotsProductAcquiringFlow(authController, arsenal);
    }

    protected override void AcquiringFlow_AcquireSucceeded()
    {
        base.AcquiringFlow_AcquireSucceeded();

        LogArsenalUnlock();
    }
    
    private void LogArsenalUnlock()
    {
        // The price amount is cast to int for the analytics call.
        AnalyticLogger.LogProductPurchase("UnlockArsenalExtraSlots", "UnlockArsenalExtraSlots", 0, 0, (int)this.Price.Amount);
    }

    private string GetName()
    {
        return Loc.GetTranslation("PopupShop", "ArsenalExtraSlotsName");
    }

    private Price GetPrice()
    {
        return Price.FromMoney(gameConfiguration.GetArsenalExtraSlotsPrice());
    }

    private string GetDescription()
    {
        return Loc.GetTranslation("PopupShop", "ArsenalExtraSlotsDescription");
    }
}
