using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A social network that is offered only in some countries.
    /// </summary>
    public sealed class AdditionalNetworks
    {
        public SocialNetworkName SocialNetworkName { get; set; }

        /// <summary>
        /// The two-letter ISO codes of the countries.
        /// </summary>
        public IList<string> Countries { get; set; }
    }
}
