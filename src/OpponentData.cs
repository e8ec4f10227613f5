/*
 * Wraps a raid opponent, which is asserted non-null. It adds a battle location that starts as
 * Forest and can be reassigned, and IsAvailable reads straight through to the wrapped data.
 */
using Dranera.PocketTroopers.Common;

public sealed class OpponentData
{
	public OpponentData(RaidOpponentData opponentData)
	{
		AssertUtils.NotNull(opponentData, "opponentData");

		RaidOpponentData = opponentData;

		BattleLocation = BattleLocationName.Forest;
	}

	public RaidOpponentData RaidOpponentData { get; private set; }

	public BattleLocationName BattleLocation { get; set; }

	public bool IsAvailable { get { return RaidOpponentData.IsAvailable; }}
}
