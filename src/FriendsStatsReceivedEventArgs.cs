/*
 * Event arguments that carry the stats of the player's friends, as the sequence passed in.
 */
using System.Collections.Generic;

public class FriendsStatsReceivedEventArgs
{
	public FriendsStatsReceivedEventArgs(IEnumerable<PlayerStats> friendsStats)
	{
		FriendsStats = friendsStats;
	}

	public IEnumerable<PlayerStats> FriendsStats { get; private set; }
}
