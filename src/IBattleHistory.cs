/*
 * Holds the player's battle reports and acts on them: loading the history, replaying a battle,
 * fetching an opponent and collecting a defense reward. Results arrive through its events, and
 * InitiateBattle comes from IBattleInitiator.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public interface IBattleHistory : IBattleInitiator
{
    event Action BattlesHistoryLoaded;

    event Action<OpponentData> OpponentReceivedSuccessfully;

    event Action OpponentHasShieldError;

    bool IsHistoryUpToDate { get; }

    int NewAttacksCount { get; }

    string SelectedBattleId { get; }

    IEnumerable<BattleReport> BattleReports { get; }
    
    void LoadHistory();

    void ReplayBattle(string battleId);

    void GetOpponent(string opponentId, string battleId);

    void CollectDefenseReward(string battleId);
}
