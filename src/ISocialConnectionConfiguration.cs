/*
 * Social network settings: groups, network info, and rewards for joining a group and for
 * connecting.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public interface ISocialConnectionConfiguration
{
    IEnumerable<SocialNetworkGroupInfo> Groups { get; }

    SocialNetworkInfo SocialNetworkInfo { get; }

    Money JoinGroupReward { get; }

    Money ConnectReward { get; }
}
