/*
 * Continues a mission with default attacker-to-target soldier pairs, or leaves it and returns
 * player event data.
 */
using System.Collections.Generic;
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers.Common.Simulation;


public interface IMissionComponent
{
    ContinueBattleOperation ContinueMission(IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> defaultTargets);

    IAsyncOperation<PlayerEventArgs> LeaveMission();
}
