/*
 * Creates the requests for ladder play: starting a ladder mission, loading a ladder's leaderboard
 * and continuing the current ladder mission, with leaving inherited from the mission base class.
 * The ladder id is the shared key, so the value passed to InitiateMission can also be passed to
 * GetLeaderboard. Every method builds its URL from the current server address at call time.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.Operations.Battles.Ladder;
using Dranera.PocketTroopers.Communication.Operations.Battles.Ladder.Leaderboard;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.PocketTroopers;

public sealed class LadderComponent : MissionComponent, ILadderComponent
{
    public LadderComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    public InitiateLadderMissionOperation InitiateMission(string ladderId)
    {
        // Uses string concatenation rather than string.Format, so a null ladderId logs as an empty
        // value.
        Logger.Log("Creating operation for Initiate Ladder Mission with id: " + ladderId);

        var resourceUrl = Game.ServerUrl + "/api/battles/ladder/initiate/{0}";
        resourceUrl = string.Format(resourceUrl, ladderId);
        var restOperation = new InitiateLadderMissionOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<LadderLeaderboardReceivedEventArgs> GetLeaderboard(string ladderId)
    {
        Logger.Log(string.Format("Creating operation for loading leaderboard for ladder with id = {0}...", ladderId));

        // The leaderboard lives under the leaderboards area, not battles, e.g. ladderId "L3" gives
        // ServerUrl + "/api/leaderboards/ladder/L3".
        var resourceUrl = Game.ServerUrl + "/api/leaderboards/ladder/{0}";
        resourceUrl = string.Format(resourceUrl, ladderId);
        var restOperation = new GetLadderLeaderboardsOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public override ContinueBattleOperation ContinueMission(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<Dranera.PocketTroopers.Common.Simulation.SoldierIdentity, Dranera.PocketTroopers.Common.Simulation.SoldierIdentity>> defaultTargets)
    {
        Logger.Log("Create Continue Ladder Mission operation.");

        // Continuing takes no ladder id; this fixed path does not depend on which ladder was
        // started.
        string resourceUrl = Game.ServerUrl + "/api/battles/ladder/continue";
        var restOperation = new ContinueBattleOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl, defaultTargets);
        return restOperation;
    }
}
