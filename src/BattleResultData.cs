/*
 * Holds the player's outcome for a battle: from BattleData it takes the army result, battle result
 * and total reward, and AddReward merges further rewards into Reward.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

public sealed class BattleResultData
{
    public BattleResultData(BattleData battleData)
    {
        PlayerSoldiersStateAfterBattle = battleData.PlayerArmyResult;
        PlayerBattleResult = battleData.BattleResult;
        Reward = battleData.TotalReward;
    }

    /// <summary>
    /// Default used before a final result exists: a defeat with an empty reward and a null soldier
    /// list.
    /// </summary>
    public BattleResultData()
    {
        PlayerBattleResult = BattleResult.Defeat;
        Reward = new PlayerReward();
    }

    public BattleResult PlayerBattleResult { get; private set; }

    public PlayerReward Reward { get; private set; }

    public List<SoldierBattleResultData> PlayerSoldiersStateAfterBattle { get; private set; }

    public void AddReward(PlayerReward reward)
    {
        Reward.AddReward(reward);
    }
}
