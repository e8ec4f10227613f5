/*
 * Asynchronous social requests: friends' stats, a friend's army, friend soldiers available as
 * help, using one friend's soldier, and joining a group on a social network.
 */
using System.Collections.Generic;
using Dranera.Unity.DependencyInjection;
using Dranera.Unity.Common.Networking;
using Dranera.Unity.Common.Core;

public interface ISocialConnectionComponent
{
    IAsyncOperation<FriendsStatsReceivedEventArgs> GetFriendsStats();
    IAsyncOperation<ArmyData> GetFriendArmy(string friendId);

    /// <summary>
    /// Takes the social networks to search as a sequence of network names.
    /// </summary>
    IAsyncOperation<FriendsAvailableSoldiersReceivedEventArgs> GetFriendsSoldiersHelp(IEnumerable<SocialNetworkName> requiredNetworkNames);

    IAsyncOperation<FriendSoldierReceivedEventArgs> UseFriendSoldierHelp(string friendId, int soldierId);

    IAsyncOperation<JoinGroupEventArgs> JoinGroup(SocialNetworkName socialNetworkName, string groupId);
}
