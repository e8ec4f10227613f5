/*
 * Settable holder for four player-stats leaderboards: global, rank, local and friends.
 */
using System.Collections.Generic;

public class LeaderboardsData
{
	public LeaderboardsData()
	{
	}

	public IEnumerable<PlayerStats> GlobalLeaderboard { get; set; }

	public IEnumerable<PlayerStats> RankLeaderboard { get; set; }

	public IEnumerable<PlayerStats> LocalLeaderboard { get; set; }

	public IEnumerable<PlayerStats> FriendsLeaderboard { get; set; }
}
