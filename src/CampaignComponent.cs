/*
 * Creates the requests for campaign missions: starting one and continuing the current one, with
 * leaving inherited from the mission base class. Each builds a URL from the current server address
 * and returns the matching operation.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.Operations.Battles.Campaigns;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.PocketTroopers;

public sealed class CampaignComponent : MissionComponent, ICampaignComponent
{
    public CampaignComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    /// <summary>
    /// Takes no mission id, unlike the boss and ladder components, so the request names no mission
    /// and the URL is fixed.
    /// </summary>
    public InitiateCampaignMissionOperation InitiateMission()
    {
        Logger.Log("Create Initiate Campaign Mission.");

        var resourceUrl = Game.ServerUrl + "/api/battles/campaign/initiate";
        var restOperation = new InitiateCampaignMissionOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public override ContinueBattleOperation ContinueMission(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<Dranera.PocketTroopers.Common.Simulation.SoldierIdentity, Dranera.PocketTroopers.Common.Simulation.SoldierIdentity>> defaultTargets)
    {
        Logger.Log("Create Continue Campaign Mission.");

        // Continuing likewise uses a fixed path, with only the default target pairs passed on.
        string resourceUrl = Game.ServerUrl + "/api/battles/campaign/continue";
        var restOperation = new ContinueBattleOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl, defaultTargets);
        return restOperation;
    }
}
