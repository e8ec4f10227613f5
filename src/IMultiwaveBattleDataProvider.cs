/*
 * Starts and continues a multiwave mission, reporting initiation, errors and battle logs through
 * events.
 */
using System;

public interface IMultiwaveBattleDataProvider
{
    event Action InitiateBattleError;

    event Action<BattlePreparingStateEventArgs> BattleInitiated;

    event Action<BattleLogReceivedEventArgs> BattleLogReceived;

    void InitiateMission();

    void ContinueMission();
}
