/*
 * In-app purchase of a gold pack, priced in real currency. The price carries the purchase's USD
 * amount plus the formatted price string from the representation data. The name is a ProductInfo
 * translation of the purchase title. The description inserts the pack's gold content into the
 * translated "{0} coins" template, adding the revenue multiplier when one is active.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;

public sealed class GoldProduct : InAppPurchaseProduct
{
    public GoldProduct(
            AuthorizationController authController,
            IPurchaseManager purchaseManager,
            IShopComponent shopComponent,
            Player player,
            PurchaseRepresentationData purchaseData,
            InAppPurchase inAppPurchase)
        : base(
            authController,
            purchaseManager,
            shopComponent,
            player,
            inAppPurchase,
            purchaseData,
            ShopProductType.Resource)
    {
    }

    public override Price Price
    {
        get { return GetPrice(); }
    }

    public override string Name
    {
        get { return GetName(); }
    }

    public override string Description
    {
        get { return GetDescription(); }
    }

    public string PictureName
    {
        get { return ProductIdToProductIconNameMapper.GetResourceIconName(Id, PlayerResourceType.Gold); }
    }

    /// <summary>
    /// Unformatted gold amount, unlike the delimiter-formatted number used in Description.
    /// </summary>
    public int RawGoldContent
    {
        get { return InAppPurchase.GoldContent; }
    }

    private string GetName()
    {
        return Loc.GetTranslation("ProductInfo", PurchaseData.Title);
    }

    private string GetDescription()
    {
        var revenueMultiplier = GameContext.Game.Player.RevenueMultiplier;
        var goldContent = FormatNumberWithDelimiters.GetFormatedLongInteger(InAppPurchase.GoldContent, ',');
        // The template text itself is the translation key. Its {0} receives either the plain gold
        // count or the count followed by the multiplier inside the bracketed markers.
        var description = Loc.GetTranslation("ProductInfo", "{0} coins");

        if (revenueMultiplier.IsMultiply)
        {
            var multiplayingArg = string.Format(
                "{0} {2}{1}{3}", goldContent, revenueMultiplier.FormatedGoldMultiplier, "[bf5fff]", "[ffffff]");
            return string.Format(description, multiplayingArg);
        }
        return string.Format(description, goldContent);
    }

    private Price GetPrice()
    {
        return new Price(PriceType.RealCurrency, InAppPurchase.PriceUSD, PurchaseData.FormatedPrice);
    }
}
