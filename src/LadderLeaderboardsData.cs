/*
 * Ladder snapshot: the player's rank, the participant list, and reward groups sorted by integer
 * key so that a ladder position can be mapped to its group.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;

public class LadderLeaderboardsData
{
	public LadderLeaderboardsData(PlayerRank rank, IEnumerable<KeyValuePair<int, PlayerReward>> rewardGroups, IEnumerable<LadderParticipantStats> leaderboard)
	{
		Rank = rank;
		SetupRewards(rewardGroups);
		Leaderboard = leaderboard;
	}

	public PlayerRank Rank { get; private set; }

	public IEnumerable<LadderParticipantStats> Leaderboard { get; private set; }

	public IEnumerable<KeyValuePair<int, PlayerReward>> DistributedLadderAwardedGroups { get; private set; }

	public int GetAwardedGroupIndex(int ladderPosition)
	{
		// The predicate picks the first sorted group whose key is not below the position: with
		// keys 3, 10 and 50, position 7 matches the group keyed 10.
		return DistributedLadderAwardedGroups.FindIndex(reward => reward.Key >= ladderPosition);
	}

	private void SetupRewards(IEnumerable<KeyValuePair<int, PlayerReward>> awardedGroups)
	{
		// OrderBy is deferred, so the sort runs again on every enumeration and reflects later
		// changes to the source.
		IOrderedEnumerable<KeyValuePair<int, PlayerReward>> orderedAwardedGroups = awardedGroups.OrderBy(reward => reward.Key);

		DistributedLadderAwardedGroups = orderedAwardedGroups;
	}
}
