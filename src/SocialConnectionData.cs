/*
 * One of the player's social network links: the ids of joined groups and the player's id on that
 * network.
 */
using System.Collections.Generic;

public sealed class SocialConnectionData
{
	public SocialConnectionData(IList<string> joinedGroups, string playerSocialId)
	{
		JoinedGroups = joinedGroups;
		PlayerSocialId = playerSocialId;
	}

	public IList<string> JoinedGroups { get; private set; }

	public string PlayerSocialId { get; private set; }
}
