using Dranera.PocketTroopers.Common.Configuration;

/// <summary>
/// Keeps the game configuration on the device (GameConfiguration.json) and falls back to the copy in
/// the resources. Its version is the configuration's Version; "0" means that the client has no valid
/// configuration and the server must send one.
/// </summary>
public sealed class GameConfigurationStorage : ConfigurationStorage<ClientConfig, ClientConfig, string>
{
    /// <summary>
    /// The version sent when no valid configuration is stored.
    /// </summary>
    public const string InvalidConfigVersion = "0";

    public GameConfigurationStorage()
        : base(InvalidConfigVersion, "GameConfiguration.json")
    {
    }

    protected override ClientConfig InitializeEntity(ClientConfig source)
    {
        return source;
    }

    protected override string GetSourceVersion(ClientConfig source)
    {
        return source.Version;
    }
}
