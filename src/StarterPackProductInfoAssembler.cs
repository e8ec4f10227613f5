using System.Collections.Generic;

/// <summary>
/// Assembles the information that the product info pop-up shows about the starter pack.
/// </summary>
public sealed class StarterPackProductInfoAssembler
{
    private readonly IShopConfiguration shopConfiguration;

    private readonly RevenueMultiplier revenueMultiplier;

    /// <summary>
    /// Initializes a new instance of the <see cref="StarterPackProductInfoAssembler"/> class.
    /// </summary>
    /// <param name="shopConfiguration">The configuration of the shop's purchases.</param>
    /// <param name="revenueMultiplier">The player's gold multiplier, applied to the gold of the pack.</param>
    public StarterPackProductInfoAssembler(IShopConfiguration shopConfiguration, RevenueMultiplier revenueMultiplier)
    {
        this.shopConfiguration = shopConfiguration;
        this.revenueMultiplier = revenueMultiplier;
    }

    /// <summary>
    /// Gets the information about the starter pack: its name as the tagline, its description as the
    /// summary, and its chest and its gold (multiplied as the player's gold is) as the benefits.
    /// </summary>
    /// <param name="product">The starter pack product.</param>
    /// <returns>The information to show.</returns>
    public ShopProductInfo GetStarterPackProductInfo(StarterPackProduct product)
    {
        var benefits = new List<ShopProductBenefit>
        {
            new ShopProductBenefit(
                Loc.GetTranslation("ProductInfo", "StarterPackChestBenefit"),
                Loc.GetTranslation("ProductInfo", "StarterPackChestBenefitDescription"),
                new SpriteBenefitIcon(product.PictureName))
        };

        var purchase = this.shopConfiguration.IsPurchaseExists(product.Id) ? this.shopConfiguration.GetPurchase(product.Id) : null;
        if (purchase != null && purchase.GoldContent > 0)
        {
            var gold = this.revenueMultiplier.MultiplyGold(purchase.GoldContent);
            benefits.Add(new ShopProductBenefit(
                Loc.GetFormatedTranslation("ProductInfo", "StarterPackGoldBenefit", gold.GetFormatedLongInteger(',', 3)),
                Loc.GetTranslation("ProductInfo", "StarterPackGoldBenefitDescription"),
                new SpriteBenefitIcon(PlayerResourceType.Gold.GetSpriteName())));
        }

        return new ShopProductInfo(product.Name, product.Description, product, benefits);
    }
}
