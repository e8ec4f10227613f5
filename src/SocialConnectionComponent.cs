/*
 * Builds social REST operations for friend stats, a friend's army, friends' soldier help, using
 * one friend's soldier, and joining a group. Each method formats an endpoint under the current
 * game's server URL, logs, and returns a new operation built with the shared web client and the
 * game-specific failure handler. Network names are mapped to social connection names and sent as
 * integer codes in a comma-separated query. Group joins pick their endpoint by network.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public sealed class SocialConnectionComponent : RestComponent, ISocialConnectionComponent
{
	public SocialConnectionComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
		: base(webClient, operationsFailureHandler)
	{
	}

	private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
	{
		get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
	}

	private Game Game
	{
		get { return GameContext.Game; }
	}

	public IAsyncOperation<FriendsStatsReceivedEventArgs> GetFriendsStats()
	{
		Logger.Log("Create Get Friends stats operation.");
		var url = Game.ServerUrl + "/api/social/friends/stats";
		return new GetFriendsStatsOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<ArmyData> GetFriendArmy(string friendId)
	{
		Logger.Log(string.Format("Create Get friend army operation. Friend game ID: {0}", friendId));
		var urlMask = Game.ServerUrl + "/api/social/friends/{0}";
		var url = string.Format(urlMask, friendId);
		return new GetSocialNetworkFriendArmyOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<FriendsAvailableSoldiersReceivedEventArgs> GetFriendsSoldiersHelp(IEnumerable<SocialNetworkName> requiredNetworkNames)
	{
		string requiredSocialConnectionNames = GetRequiredSocialConnectionNames(requiredNetworkNames);
		Logger.Log(string.Format("Create Get friends soldiers help operation. Required social connection names: {0}", requiredSocialConnectionNames));

		var urlMask = Game.ServerUrl + "/api/battles/friends/soldiershelp?requiredConnections={0}";
		var url = string.Format(urlMask, requiredSocialConnectionNames);
		return new GetFriendsSoldiersHelpOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<FriendSoldierReceivedEventArgs> UseFriendSoldierHelp(string friendId, int soldierId)
	{
		Logger.Log(string.Format("Create a Use Friend Soldier Help operation. Friend Id: {0}, Soldier Id: {1}", friendId, soldierId));
		var urlMask = Game.ServerUrl + "/api/battles/friends/soldierhelp/{0}/{1}";
		var url = string.Format(urlMask, friendId, soldierId);
		return new FriendSoldierHelpOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<JoinGroupEventArgs> JoinGroup(SocialNetworkName socialNetworkName, string groupId)
	{
		string groupJoinUrl = GetGroupJoinUrl(socialNetworkName, groupId);
		Logger.Log(string.Format("Create JOIN {0} GROUP operation. Group id: {1}", socialNetworkName, groupId));
		// The group id goes to the operation as well as into the URL.
		return new JoinGroupOperation(WebClient, PocketTroopsOperationsFailureHandler, groupId, groupJoinUrl);
	}

	private static string GetRequiredSocialConnectionNames(IEnumerable<SocialNetworkName> requiredNetworkNames)
	{
		// Joins the integer codes with commas, so two networks mapping to codes 1 and 3 give
		// "1,3". An empty input gives an empty string, and a null input makes Select throw
		// ArgumentNullException.
		return string.Join(",", requiredNetworkNames.Select(item => ToSocialConnectionNameValue(item)).ToArray());
	}

	private static string ToSocialConnectionNameValue(SocialNetworkName socialNetworkName)
	{
		// Converts to the social connection name enum first, then writes that enum's underlying
		// integer as decimal text.
		return ((int)socialNetworkName.ToSocialConnectionName()).ToString();
	}

	private string GetGroupJoinUrl(SocialNetworkName socialNetworkName, string groupId)
	{
		string urlMask;
		// Only FaceBook and VK have join endpoints. Any other network throws
		// InvalidOperationException before a URL exists, so JoinGroup creates no operation for it.
		switch (socialNetworkName)
		{
			case SocialNetworkName.FaceBook:
				urlMask = Game.ServerUrl + "/api/social/joinFacebookGroup/{0}";
				break;
			case SocialNetworkName.VK:
				urlMask = Game.ServerUrl + "/api/social/joinVkGroup/{0}";
				break;
			default:
				throw new InvalidOperationException(string.Format("Cannot find URL for joining to a group in social network {0}", socialNetworkName));
		}

		return string.Format(urlMask, groupId);
	}
}
