/*
 * Base class for the mission components: it gives subclasses the game-specific failure handler and
 * the current Game, sends the one leave request every mission type shares, and requires each
 * subclass to supply its own continue request.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.Operations.Battles.Exit;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public abstract class MissionComponent : RestComponent, IMissionComponent
{
    protected MissionComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    protected IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
    }

    protected Game Game { get { return GameContext.Game; } }

    public IAsyncOperation<PlayerEventArgs> LeaveMission()
    {
        Logger.Log("Create LEAVE BATTLE operation");
        // One leave path serves boss, campaign, ladder and revenge battles alike, so no mission id
        // is needed.
        string resourceUrl = Game.ServerUrl + "/api/battles/leave";
        return new LeaveBattleOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
    }

    /// <summary>
    /// Each mission type overrides this with its own continue URL and passes the default target
    /// pairs on to ContinueBattleOperation.
    /// </summary>
    public abstract ContinueBattleOperation ContinueMission(IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> defaultTargets);
}
