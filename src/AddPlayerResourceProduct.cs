/*
 * Sells a fixed amount of one player resource through the shop, priced in money taken from the
 * game configuration. The price is worked out again on every read of Price. It uses the resource
 * type, the amount and the player's current daily cash income, so it follows that income as it
 * changes. Name and description are empty. Buying hands the authorization controller, shop
 * component, the base class's Resources, the resource type and the amount to an
 * AddPlayerResourceProductAcquiringFlow.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

public sealed class AddPlayerResourceProduct : ShopProduct
{
    private readonly AuthorizationController authController;
    private readonly IShopComponent shopComponent;
    private readonly int resourceAmount;

    private readonly StrongBox strongBox;
    private readonly PlayerResourceType resourceType;

    public AddPlayerResourceProduct(
            AuthorizationController authController,
            Player player,
            IShopComponent shopComponent,
            PlayerResourceType resourceType,
            int resourceAmount)
        : base(string.Empty, ShopProductType.Resource, new ShopProductAlwaysNotNewMarker())
    {
        this.authController = authController;
        this.shopComponent = shopComponent;
        this.resourceType = resourceType;

        // Only the strong box is kept from the player; its daily cash income feeds every price
        // calculation.
        strongBox = player.StrongBox;
        this.resourceAmount = resourceAmount;
    }

    public override Price Price
    {
        get { return GetPrice(); }
    }

    public override string Name
    {
        get { return string.Empty; }
    }

    public override string Description
    {
        get { return string.Empty; }
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new AddPlayerResourceProductAcquiringFlow(
            authController,
            shopComponent,
            Resources,
            resourceType,
            resourceAmount);
    }

    private Price GetPrice()
    {
        var cfg = new GameConfigProvider();
        var cost = cfg.GetResourcePrice(resourceType, resourceAmount, GetDayIncomeCash(strongBox));

        return Price.FromMoney(cost);
    }

    /// <summary>
    /// Rounds the income to the nearest whole number before the price lookup, e.g. 1234.6 becomes
    /// 1235.
    /// </summary>
    private int GetDayIncomeCash(StrongBox strongBox)
    {
        var dayIncomeCash = strongBox.DayIncomeCash;

        return Mathf.RoundToInt((float) dayIncomeCash);
    }
}
