/*
 * Event arguments that carry the global, rank and local leaderboards, each stored as passed.
 * Unlike LeaderboardsData, they have no friends leaderboard.
 */
using System;
using System.Collections.Generic;

public class LeaderboardsReceivedEventArgs : EventArgs
{
	public LeaderboardsReceivedEventArgs(IEnumerable<PlayerStats> globalLeaderboard, IEnumerable<PlayerStats> rankLeaderboard, IEnumerable<PlayerStats> localLeaderboard)
	{
		GlobalLeaderboard = globalLeaderboard;
		RankLeaderboard = rankLeaderboard;
		LocalLeaderboard = localLeaderboard;
	}

	public IEnumerable<PlayerStats> GlobalLeaderboard { get; private set; }

	public IEnumerable<PlayerStats> RankLeaderboard { get; private set; }

	public IEnumerable<PlayerStats> LocalLeaderboard { get; private set; }
}
