/*
 * Chest offer always priced at the configured paid price, with no timer or limit, so whether it
 * can be supplied depends only on the player's resources.
 */
using Dranera.PocketTroopers.Common;

public class UnlimitedPaidChestProvider : ChestProvider
{
    public UnlimitedPaidChestProvider(string id, PlayerResources playerResources)
        : base(id, playerResources)
    {
    }

    public override Price CurrentPrice
    {
        get
        {
            var price = ChestConfiguration.GetPaidChestPrice(Id);
            return Price.FromPlayerResource(price);
        }
    }
}
