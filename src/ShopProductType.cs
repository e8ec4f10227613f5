/// <summary>
/// The sections of the shop.
/// </summary>
public enum ShopProductType
{
    Resource,
    Upgrade,
    PowerUp,
    Chest
}
