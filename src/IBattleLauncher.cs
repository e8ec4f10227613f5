/*
 * Continues a battle with default attacker-to-target soldier pairs, leaves it, and raises
 * BattleLogReceived.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Simulation;

public interface IBattleLauncher
{
    event Action<BattleLogReceivedEventArgs> BattleLogReceived;

    void ContinueBattle(IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> defaultTargets);

    void LeaveBattle();
}
