/*
 * Base for chest offers keyed by id. Chest count and quality are read from a configuration object
 * that each provider creates for itself, and each subclass decides the current price. CanSupply
 * checks that the player's resources cover that price.
 */
using Dranera.PocketTroopers.Common;

public abstract class ChestProvider
{
    private readonly PlayerResources playerResources;

    protected ChestProvider(string id, PlayerResources playerResources)
    {
        Id = id;
        this.playerResources = playerResources;
        ChestConfiguration = new GameConfigProvider();
    }

    public abstract Price CurrentPrice { get; }

    public string Id { get; private set; }

    public int ChestCount
    {
        get { return ChestConfiguration.GetChestCount(Id); }
    }

    public ChestQuality ChestQuality
    {
        get { return ChestConfiguration.GetChestQuality(Id); }
    }

    public virtual bool CanSupply()
    {
        // The price is read at call time, so the answer changes as a free period starts or ends.
        return playerResources.CanCoverPrice(CurrentPrice);
    }

    protected IChestConfiguration ChestConfiguration { get; private set; }
}
