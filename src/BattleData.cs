using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// Battle state from the server; both squad infos must be set before reading the army names, or
/// they throw NullReferenceException.
/// </summary>
public class BattleData
{
    public BattleData()
	{
	}

	public SquadInfo PlayerSquadInfo { get; set; }

	public SquadInfo OpponentSquadInfo { get; set; }

	public string PlayerArmyName { get { return PlayerSquadInfo.Name; } }

	public string OpponentArmyName { get { return OpponentSquadInfo.Name; } }

	public SimulationInfo SimulationInfo { get; set; }

	public string Id { get; set; }

	public List<SoldierBattleResultData> PlayerArmyResult { get; set; }

	/// <summary>
	/// Reward for killing soldiers.
	/// </summary>
	public PlayerReward Reward { get; set; }

	/// <summary>
	/// Reward for killing soldiers plus complete mission rewards. It is sent at final result only, that is when <see cref="BattleData.BattleResult">result</see> changes to victory or defeat. 
	/// </summary>
	public PlayerReward TotalReward { get; set; }

	public BattleResult BattleResult { get; set; }

	public BattleLocationName BattleLocationName { get; set; }

	public Camp PlayerCamp { get; set; }

	public TauntName? Taunt { get; set; }
}
