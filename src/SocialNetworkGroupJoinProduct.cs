/*
 * Offers joining a social network group as a free shop product, priced at zero gold. Its name,
 * picture and network come from the group's info. The description shows the join reward and, while
 * the player's revenue multiplier is active, appends the formatted multiplier.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers;

public sealed class SocialNetworkGroupJoinProduct : ShopProduct
{
    private readonly AuthorizationController authController;
    private readonly SocialNetworkGroup socialNetworkGroup;

    public override Price Price => GetPrice();
    public override string Name => GetName();
    public override string Description => GetDescription();

    public string PictureName => socialNetworkGroup.Info.PictureName;
    public SocialNetworkName SocialNetworkName => socialNetworkGroup.Info.SocialNetworkName;

    public SocialNetworkGroupJoinProduct(AuthorizationController authController, SocialNetworkGroup socialNetworkGroup)
        : base(string.Empty, ShopProductType.Resource, new ShopProductAlwaysNotNewMarker())
    {
        this.authController = authController;
        this.socialNetworkGroup = socialNetworkGroup;
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new JoinGroupProductAcquiringFlow(authController, socialNetworkGroup);
    }

    private string GetName()
    {
        return socialNetworkGroup.Info.Name;
    }

    private Price GetPrice()
    {
        return new Price(PriceType.Gold, decimal.Zero);
    }

    private string GetDescription()
    {
        // Reads the multiplier from the global game player rather than from the constructor
        // arguments.
        RevenueMultiplier revenueMultiplier = GameContext.Game.Player.RevenueMultiplier;
        string formattedGoldGratification = socialNetworkGroup.JoinReward.Real.GetFormatedLongInteger(',', 3);
        if (revenueMultiplier.IsMultiply)
        {
			// Format indexes 2 and 3 place the two bracketed tags around the multiplier, giving
			// "+reward tag1multipliertag2".
			return string.Format("+{0} {2}{1}{3}", formattedGoldGratification, revenueMultiplier.FormatedGoldMultiplier, "[bf5fff]", "[ffffff]");
        }
        return string.Format("+{0}", formattedGoldGratification);
    }
}
