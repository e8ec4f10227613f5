/// <summary>
/// Describes a benefit of a shop product.
/// </summary>
public class ShopProductBenefit
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ShopProductBenefit"/> class.
    /// </summary>
    /// <param name="name">A name of a shop product benefit.</param>
    /// <param name="description">A description of the benefit.</param>
    /// <param name="benefitIcon">An icon describing the benefit.</param>
    /// <param name="compensationResource">A resource to a player's compensation.</param>
    /// <param name="compensationAmount">An amount to a player's compensation.</param>
    public ShopProductBenefit(string name, string description, BenefitIcon benefitIcon, PlayerResourceType compensationResource, int compensationAmount)
        : this(name, description, benefitIcon)
    {
        // Compensation is shown only when the amount is greater than zero.
        this.CompensationResource = compensationResource;
        this.CompensationAmount = compensationAmount;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShopProductBenefit"/> class.
    /// </summary>
    /// <param name="name">A name of a shop product benefit.</param>
    /// <param name="description">A description of the benefit.</param>
    /// <param name="benefitIcon">An icon describing the benefit.</param>
    public ShopProductBenefit(string name, string description, BenefitIcon benefitIcon)
    {
        // Without compensation, Amount stays 0 and Resource keeps its enum default. The view then
        // hides compensation, so the resource is never read.
        this.Name = name;
        this.Description = description;
        this.BenefitIcon = benefitIcon;
    }

    /// <summary>
    /// Gets a name of a shop product benefit (i.e. Summon Tankist)
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets a description of the benefit (i.e. Heh, Heh. Heh. Heh!)
    /// </summary>
    public string Description { get; private set; }

    /// <summary>
    /// Icon describing the benefit (i.e. sprite of Raging Force skill icon or some skill rarity.)
    /// </summary>
    public BenefitIcon BenefitIcon { get; private set; }

    /// <summary>
    /// Gets a resource of a player's compensation for acquiring of a ShopProduct (i.e. Respect or Stars).
    /// </summary>
    public PlayerResourceType CompensationResource { get; private set; }

    /// <summary>
    /// Gets an amount of a player's compensation for acquiring of a <see cref="ShopProduct" /> .
    /// </summary>
    public int CompensationAmount { get; private set; }
}
