using System.Collections.Generic;

/// <summary>
/// Assembles the information that the product info pop-up shows about a chest of the shop.
/// </summary>
public sealed class ChestProductInfoAssembler
{
    /// <summary>
    /// Gets the information about a chest product: its name as the tagline, its description as the
    /// summary and the chests it gives as the benefit.
    /// </summary>
    /// <param name="product">The chest product.</param>
    /// <returns>The information to show.</returns>
    public ShopProductInfo GetChestProductInfo(ChestProduct product)
    {
        var chestsName = Loc.GetFormatedTranslation("ProductInfo", string.Format("{0}ChestsBenefit", product.ChestQuality), product.ChestsCount);
        var chestsDescription = Loc.GetTranslation("ProductInfo", string.Format("{0}ChestsBenefitDescription", product.ChestQuality));
        var benefits = new List<ShopProductBenefit>
        {
            new ShopProductBenefit(chestsName, chestsDescription, new SpriteBenefitIcon(product.PictureName))
        };

        return new ShopProductInfo(product.Name, product.Description, product, benefits);
    }
}
