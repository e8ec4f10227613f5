/*
 * Fetches raid opponents and starts battles against them; InitiateBattle and InitiateBattleError
 * come from IBattleInitiator. GetBattleOpponents answers through the success or error events, and
 * ActiveOpponents exposes the current list.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public interface IArena : IBattleInitiator
{
    event Action OpponentsReceivedSuccessfully;

    event Action OpponentNotFoundError;

    event Action OpponentHasShieldError;

    event Action<OpponentData> RaidOpponentRerolled;

    event Action<BattlePreparingStateEventArgs> InitiateBattleSucceeded;
    
    IList<OpponentData> ActiveOpponents { get; }

    void GetBattleOpponents();

    void GoToBattleLocation(BattleData battleData, BattlePlaybackType battlePlaybackType);
}
