/*
 * Event arguments that wrap one LadderLeaderboardsData object given at construction.
 */
using System;

public class LadderLeaderboardReceivedEventArgs : EventArgs
{
	public LadderLeaderboardReceivedEventArgs(LadderLeaderboardsData leaderboard)
	{
		Leaderboard = leaderboard;
	}

	public LadderLeaderboardsData Leaderboard { get; private set; }
}
