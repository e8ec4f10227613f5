/*
 * Implements the battle initiator and launcher interfaces with methods that take no action. Its
 * private helpers raise InitiateBattleError and BattleLogReceived by copying each delegate to a
 * local and invoking it only when a handler is attached.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

public sealed class DebugMultiwaveArena : IBattleInitiator, IBattleLauncher
{
    public DebugMultiwaveArena()
    {
    }

    public event Action<BattleLogReceivedEventArgs> BattleLogReceived;

    public event Action InitiateBattleError;

    public void InitiateBattle()
    {
    }

    public void ContinueBattle(IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> defaultTargets)
    {

    }

    public void LeaveBattle()
    {

    }

    private void OnInitiateBattleError()
    {
        var handler = InitiateBattleError;

        if (handler != null)
        {
            handler.Invoke();
        }
    }

    private void OnBattleLogReceived(BattleLogReceivedEventArgs e)
    {
        var handler = BattleLogReceived;

        if (handler != null)
        {
            handler.Invoke(e);
        }
    }
}
