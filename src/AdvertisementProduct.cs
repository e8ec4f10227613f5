/*
 * Shop entry for watching a video advertisement that costs zero gold. Its
 * AdvertisementProductAcquiringFlow takes no arguments. Name and description are localized from
 * the PopupShop table on each read, and the description quotes the configured video reward.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers;

public sealed class AdvertisementProduct : ShopProduct
{
    public AdvertisementProduct()
        : base(string.Empty, ShopProductType.Resource, new ShopProductAlwaysNotNewMarker())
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

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new AdvertisementProductAcquiringFlow();
    }

    private static Price GetPrice()
    {
        return new Price(PriceType.Gold, 0);
    }

    private static string GetName()
    {
        return Loc.GetTranslation("PopupShop", "AdvertisementShopProductName");
    }

    private static string GetDescription()
    {
        var gameConfigProvider = new GameConfigProvider();
        var revenueMultiplier = GameContext.Game.Player.RevenueMultiplier;
        // The configured reward is cast to int and formatted with ',' as the delimiter before it
        // goes into the text.
        var rewardAmount = FormatNumberWithDelimiters.GetFormatedLongInteger(
            (int) gameConfigProvider.GetAdRewardAmount(AdRewardName.Video), ',');

        // With an active revenue multiplier, the reward text is followed by a space and the
        // multiplier wrapped in the two bracketed markers; otherwise the plain reward is passed
        // in.
        if (revenueMultiplier.IsMultiply)
        {
            var multiplayingArg = string.Format(
                "{0} {2}{1}{3}", rewardAmount, revenueMultiplier.FormatedGoldMultiplier, "[bf5fff]", "[ffffff]");

            return Loc.GetFormatedTranslation("PopupShop", "AdvertisementShopProductDescription", multiplayingArg);
        }

        return Loc.GetFormatedTranslation("PopupShop", "AdvertisementShopProductDescription", rewardAmount);
    }
}
