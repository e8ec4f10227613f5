/*
 * Settable rank definition: a minimum and maximum game rating and a money reward for a win.
 */
using Dranera.PocketTroopers.Common;

public class RankData
{
	public RankData()
	{

	}

	public PlayerRank Rank { get; set; }

	public int GameRatingMin { get; set; }

	public int GameRatingMax { get; set; }

	public Money MoneyRewardWin { get; set; }
}
