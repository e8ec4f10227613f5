/*
 * Creates the requests behind battle reports: fetching the report list, replaying a past battle,
 * collecting a defence reward, loading a single opponent, and starting or continuing a revenge
 * battle. Every method logs, builds a URL from the current server address plus an optional id, and
 * constructs the matching operation with the shared REST client and failure handler. The mission
 * base class supplies Game, the handler cast and leaving a battle, while this class supplies how a
 * revenge battle continues.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.Operations.Battles.Revenge;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.PocketTroopers;

public sealed class BattlesHistoryComponent : MissionComponent, IBattlesHistoryComponent
{
    public BattlesHistoryComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    public IAsyncOperation<BattlesReportsReceivedEventArgs> GetBattlesReports()
    {
        Logger.Log("Create GET BATTLES' REPORTS operation");

        // Reports are served from the notifications area of the server, not the battles area used
        // by the other requests here.
        var resourceUrl = Game.ServerUrl + "/api/notifications/battleReports";
        var restOperation = new GetBattlesReportsOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<BattleData> ReplayBattle(string battleId)
    {
        Logger.Log(string.Format("Create REPLAY BATTLE UP operation. Battle ID: {0}", battleId));

        var resourceUrl = Game.ServerUrl + "/api/battles/replay/{0}";
        // The battle id is placed into the path as given, e.g. "b9" gives ServerUrl +
        // "/api/battles/replay/b9".
        resourceUrl = string.Format(resourceUrl, battleId);
        var restOperation = new ReplayBattleOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<PlayerResourcesEventArgs> CollectDefenseReward(string battleId)
    {
        Logger.Log(string.Format("Create CollectDefenseReward operation."));

        var resourceUrl = Game.ServerUrl + "/api/battles/defensereward/collect/{0}";
        resourceUrl = string.Format(resourceUrl, battleId);
        var restOperation = new CollectDefenseRewardOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    /// <summary>
    /// Returns the concrete operation type instead of an IAsyncOperation, as does InitiateRevenge,
    /// so callers receive that type directly.
    /// </summary>
    public GetOpponentOperation GetOpponent(string opponentId)
    {
        Logger.Log(string.Format("Create request to TAKE SINGLE OPPONENT with id {0}", opponentId));

        var resourceUrl = Game.ServerUrl + "/api/players/opponent/{0}";
        resourceUrl = string.Format(resourceUrl, opponentId);
        return new GetOpponentOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
    }

    public InitiateRevengeOperation InitiateRevenge(string battleId)
    {
        Logger.Log(string.Format("Create INITIATE REVENGE operation. Battle ID: {0}", battleId));

        var resourceUrl = Game.ServerUrl + "/api/battles/revenge/initiate/{0}";
        resourceUrl = string.Format(resourceUrl, battleId);
        var restOperation = new InitiateRevengeOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    /// <summary>
    /// Sends the revenge continue path together with the default target pairs, each mapping one
    /// soldier identity to another, which are handed to the operation as they were received.
    /// </summary>
    public override ContinueBattleOperation ContinueMission(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<Dranera.PocketTroopers.Common.Simulation.SoldierIdentity, Dranera.PocketTroopers.Common.Simulation.SoldierIdentity>> defaultTargets)
    {
        Logger.Log(string.Format("Create CONTINUE REVENGE operation"));

        var resourceUrl = Game.ServerUrl + "/api/battles/revenge/continue";
        var restOperation = new ContinueBattleOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl, defaultTargets);
        return restOperation;
    }
}
