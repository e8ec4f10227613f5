using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Farm missions are started by mission id; the synchronization tells the server which version of
/// the farm missions the client holds, so it sends the missions back only when they changed.
/// </summary>
public sealed class FarmComponent : MissionComponent, IFarmComponent
{
    public FarmComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    /// <summary>
    /// Builds the initiate operation by placing missionId as the last path segment, so "m7" gives
    /// ServerUrl + "/api/battles/farm/initiate/m7"; the operation gets this component's web client
    /// and failure handler.
    /// </summary>
    public InitiateFarmMissionOperation InitiateMission(string missionId)
    {
        Logger.Log(string.Format("Create Initiate Farm Mission. Mission: {0}", missionId));

        var resourceUrl = string.Format(Game.ServerUrl + "/api/battles/farm/initiate/{0}", missionId);
        return new InitiateFarmMissionOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
    }

    public IAsyncOperation<EventArgs> Synchronize(FarmSummaryStorage farmSummaryStorage)
    {
        // Checked first because ConfigVersion is read from the storage for both the log line and
        // the URL.
        AssertUtils.NotNull(farmSummaryStorage, "farmSummaryStorage");
        Logger.Log(string.Format("Create Synchronize Farm Missions. Missions version: {0}", farmSummaryStorage.ConfigVersion));

        // The held version goes in the missionsVersion query parameter, e.g. version 3 gives
        // ServerUrl + "/api/battles/farm/synchronize?missionsVersion=3".
        var resourceUrl = string.Format(Game.ServerUrl + "/api/battles/farm/synchronize?missionsVersion={0}", farmSummaryStorage.ConfigVersion);
        return new SynchronizeFarmMissionsOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
    }

    /// <summary>
    /// Overrides the base continuation to use the farm continue endpoint, handing defaultTargets,
    /// the pairs of soldier identities, to the operation as given.
    /// </summary>
    public override ContinueBattleOperation ContinueMission(IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> defaultTargets)
    {
        Logger.Log("Create Continue Farm Mission.");

        string resourceUrl = Game.ServerUrl + "/api/battles/farm/continue";
        return new ContinueBattleOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl, defaultTargets);
    }
}
