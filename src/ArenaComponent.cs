/*
 * Each method turns a raid action into a request operation: it logs, joins Game.ServerUrl with a
 * fixed raid path plus any identifiers, and returns a new operation built with the inherited
 * WebClient and failure handler. Nothing here sends the operation, so the caller subscribes to its
 * results and sends it. The class keeps no state beyond what the base holds.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Builds the raid (PvP) requests: the opponents list, an opponent reroll, the raid start and its
/// continuation; leaving a raid uses the shared leave endpoint.
/// </summary>
public sealed class ArenaComponent : MissionComponent, IArenaComponent
{
    public ArenaComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    public GetRaidOpponentsOperation GetBattleOpponents()
    {
        Logger.Log("Create Get Raid Opponents operation.");

        string resourceUrl = Game.ServerUrl + "/api/battles/raid/opponents";
        return new GetRaidOpponentsOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
    }

    public RerollRaidOpponentOperation RerollRaidOpponent(string opponentId)
    {
        Logger.Log(string.Format("Create Reroll Raid Opponent operation. Opponent: {0}", opponentId));

        // The opponent id goes into the path as given, so "abc" yields ".../opponents/abc/reroll".
        var resourceUrl = string.Format(Game.ServerUrl + "/api/battles/raid/opponents/{0}/reroll", opponentId);
        return new RerollRaidOpponentOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
    }

    /// <summary>
    /// The battle location is sent as its number after the opponent id.
    /// </summary>
    public InitiateRaidOperation InitiateBattle(string opponentId, BattleLocationName locationName)
    {
        Logger.Log(string.Format("Create Initiate Raid operation. Opponent: {0}, location: {1}", opponentId, locationName));

        // Example: opponent "abc" with a location whose enum value is 2 gives ServerUrl +
        // "/api/battles/raid/initiate/abc/2".
        var resourceUrl = string.Format(Game.ServerUrl + "/api/battles/raid/initiate/{0}/{1}", opponentId, (int)locationName);
        return new InitiateRaidOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
    }

    /// <summary>
    /// Replaces the base continuation with the raid endpoint; the soldier-to-target pairs are
    /// handed to the operation as they came.
    /// </summary>
    public override ContinueBattleOperation ContinueMission(IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> defaultTargets)
    {
        Logger.Log("Create Continue Raid operation.");

        string resourceUrl = Game.ServerUrl + "/api/battles/raid/continue";
        return new ContinueBattleOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl, defaultTargets);
    }
}
