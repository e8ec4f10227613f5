namespace Dranera.PocketTroopers.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// A social network that is offered only in the listed countries.
    /// </summary>
    public sealed class AdditionalNetworks
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalNetworks"/> class.
        /// </summary>
        public AdditionalNetworks()
        {
            Countries = new List<string>();
        }

        /// <summary>
        /// Gets or sets the network.
        /// </summary>
        public SocialNetworkName SocialNetworkName { get; set; }

        /// <summary>
        /// Gets or sets the two-letter ISO codes of the countries the network is offered in.
        /// </summary>
        public List<string> Countries { get; set; }
    }
}
