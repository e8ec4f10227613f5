/*
 * Extends the chest configuration base with one lookup: GetChestQuality finds the provider config
 * for a chest id and returns its quality.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;

public sealed class ChestConfiguration : ChestConfigurationBase
{
    private readonly ClientConfig clientConfig;

    public ChestConfiguration(ClientConfig config)
        : base(config)
    {
        clientConfig = config;
    }

    public ChestQuality GetChestQuality(string id)
    {
        var config = GetChestProviderConfig(id);
        return config.ChestQuality;
    }
}
