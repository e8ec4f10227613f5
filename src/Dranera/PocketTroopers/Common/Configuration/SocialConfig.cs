using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The rewards for connecting a social network and joining a group, and the groups offered.
    /// </summary>
    public sealed class SocialConfig
    {
        public Money ConnectReward { get; set; }

        public Money GroupJoinReward { get; set; }

        public IList<string> FacebookGroupsToJoin { get; set; }

        public IList<string> VkGroupsToJoin { get; set; }
    }
}
