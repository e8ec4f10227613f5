using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Before the player takes gold (buys it, wins it, gets it for an ad or a connection), shows once
/// a session for each kind of gold how much more a gold multiplier from the shop would give. Each
/// TryAdvertise method returns whether it showed the offer; a caller that gets false goes on.
/// </summary>
public sealed class GoldMultiplierAdvertisement : LazyPersistentSingleton<GoldMultiplierAdvertisement>
{
    private readonly HashSet<string> advertisedBenefits = new HashSet<string>();

    public bool TryAdvertiseGoldPurchaseBenefit(GoldProduct goldProduct)
    {
        return this.TryAdvertise("GoldPurchase", goldProduct.RawGoldContent);
    }

    public bool TryAdvertiseMissionRewardBenefit(PlayerReward reward)
    {
        return reward != null && reward.Money != null && this.TryAdvertise("MissionReward", reward.Money.Real);
    }

    public bool TryAdvertiseAdsGoldRewardBenefit(int goldAmount)
    {
        return this.TryAdvertise("AdsGoldReward", goldAmount);
    }

    public bool TryAdvertiseSocialConnectRewardBenefit(Money reward)
    {
        return reward != null && this.TryAdvertise("SocialConnectReward", reward.Real);
    }

    public bool TryAdvertiseVipCampaignStageRewardBenefit(PlayerReward reward)
    {
        return reward != null && reward.Money != null && this.TryAdvertise("VipCampaignStageReward", reward.Money.Real);
    }

    /// <summary>
    /// Shows the offer when the player has no multiplier, the shop sells one, the gold is not
    /// nothing, and this kind was not advertised yet in the session.
    /// </summary>
    private bool TryAdvertise(string benefitKind, int goldAmount)
    {
        var game = GameContext.Game;
        if (game == null || goldAmount <= 0 || game.Player.RevenueMultiplier.IsMultiply || this.advertisedBenefits.Contains(benefitKind))
        {
            return false;
        }

        var bestMultiplier = game.Shop.GetShopProducts(product => product is MultiplierProduct)
            .Cast<MultiplierProduct>()
            .OrderByDescending(product => product.MultiplierAmount)
            .FirstOrDefault();
        if (bestMultiplier == null)
        {
            return false;
        }

        this.advertisedBenefits.Add(benefitKind);
        var multipliedGold = RevenueMultiplier.MultiplyGold(goldAmount, bestMultiplier.MultiplierAmount);
        var title = Loc.GetTranslation("PopupConfirm", "GoldMultiplierAdvertisementTitle");
        var message = Loc.GetFormatedTranslation("PopupConfirm", "GoldMultiplierAdvertisementMessage", goldAmount, multipliedGold);
        var shopOption = new PopupOptionInfo(Loc.GetTranslation("PopupConfirm", "YesButton"), Constants.Colors.GREEN_BUTTON, () => PopupManager.ShowShop(PlayerResourceType.Gold));
        var laterOption = new PopupOptionInfo(Loc.GetTranslation("PopupConfirm", "NoButton"), Constants.Colors.RED);
        PopupManager.ShowOptions(title, message, shopOption, laterOption);
        return true;
    }
}
