using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Social networks offered to the player: the default ones everywhere, the additional ones only in
/// their countries.
/// </summary>
public sealed class SocialNetworksConfiguration
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SocialNetworksConfiguration"/> class with no
    /// networks.
    /// </summary>
    public SocialNetworksConfiguration()
    {
        DefaultNetworks = new List<SocialNetworkName>();
        AdditionalNetworks = new List<AdditionalNetworks>();
    }

    /// <summary>
    /// Gets or sets the networks offered in every country.
    /// </summary>
    public List<SocialNetworkName> DefaultNetworks { get; set; }

    /// <summary>
    /// Gets or sets the networks offered only in some countries.
    /// </summary>
    public List<AdditionalNetworks> AdditionalNetworks { get; set; }
}
