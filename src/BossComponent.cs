/*
 * Creates the requests for boss missions: starting one by mission id and continuing the current
 * one, with leaving inherited from the mission base class. Both build a URL from the current
 * server address and return the matching operation.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.Operations.Battles.Bosses;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.PocketTroopers;

public sealed class BossComponent : MissionComponent, IBossComponent
{
    public BossComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    public InitiateBossMissionOperation InitiateMission(string missionId)
    {
        Logger.Log("Create Initiate Boss Mission.");

        var resourceUrl = Game.ServerUrl + "/api/battles/boss/initiate/{0}";
        // The mission id is placed as given into the last path segment, e.g. "m1" gives ServerUrl
        // + "/api/battles/boss/initiate/m1".
        resourceUrl = string.Format(resourceUrl, missionId);
        var restOperation = new InitiateBossMissionOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public override ContinueBattleOperation ContinueMission(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<Dranera.PocketTroopers.Common.Simulation.SoldierIdentity, Dranera.PocketTroopers.Common.Simulation.SoldierIdentity>> defaultTargets)
    {
        Logger.Log("Create Continue Boss Mission.");

        // Continuing takes no mission id, so this fixed path is used for every boss mission.
        string resourceUrl = Game.ServerUrl + "/api/battles/boss/continue";
        var restOperation = new ContinueBattleOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl, defaultTargets);
        return restOperation;
    }
}
