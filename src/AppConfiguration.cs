using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.SocialNetworks;
using Dranera.Unity.Common.Core;

/// <summary>
/// Settings of the application build, read from Resources/AppConfiguration.json through
/// <see cref="ConfigurationManager{T}"/>: client version, server addresses, third-party
/// credentials and the social networks and analytics available per country.
/// </summary>
public sealed class AppConfiguration
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AppConfiguration"/> class with empty settings.
    /// </summary>
    public AppConfiguration()
    {
        WebApiConnections = new ConnectionsConfiguration();
        AssetBundlesStorageConnections = new ConnectionsConfiguration();
        Credentials = new AppCredentials();
        SocialNetworksConfiguration = new SocialNetworksConfiguration();
        AnalyticSystemsConfiguration = new AnalyticSystemsConfiguration();
    }

    /// <summary>
    /// Gets or sets the client version sent with every request and used to look up the game server.
    /// </summary>
    public string Version { get; set; }

    /// <summary>
    /// Gets or sets the addresses of the web API that tells the client its game server.
    /// </summary>
    public ConnectionsConfiguration WebApiConnections { get; set; }

    /// <summary>
    /// Gets or sets the addresses of the asset bundles storage.
    /// </summary>
    public ConnectionsConfiguration AssetBundlesStorageConnections { get; set; }

    /// <summary>
    /// Gets or sets the credentials of the store and the third-party services.
    /// </summary>
    public AppCredentials Credentials { get; set; }

    /// <summary>
    /// Gets or sets the social networks offered to the player.
    /// </summary>
    public SocialNetworksConfiguration SocialNetworksConfiguration { get; set; }

    /// <summary>
    /// Gets or sets the settings of the analytic systems.
    /// </summary>
    public AnalyticSystemsConfiguration AnalyticSystemsConfiguration { get; set; }
}
