/*
 * Sends a GET request for leaderboards and maps the global, rank and local lists from one
 * LeaderboardsDTO to entities. All three are passed on together in LeaderboardsReceivedEventArgs.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class GetLeaderboardsOperation : AuthorizedOperation<LeaderboardsReceivedEventArgs>
{
    public GetLeaderboardsOperation(
        IRestClient webClient,
        IPocketTroopsOperationsFailureHandler operationsFailureHandler,
        string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Get;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<LeaderboardsDTO>);
    }

    protected override LeaderboardsReceivedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<LeaderboardsDTO>)responseOk;
        var leaderboards = response.Content;

        Logger.Log($"Process GET LEADERBOARDS operation response.", "NETWORKING");

        // The three lists are mapped separately and passed to the constructor in the same global,
        // rank, local order. If their entity types match, swapping arguments would mislabel the
        // boards without a compile error.
        var globalLeaderboard = EntitiesDtoMapper.ToEntities(leaderboards.GlobalLeaderboard);
        var rankLeaderboard = EntitiesDtoMapper.ToEntities(leaderboards.RankLeaderboard);
        var localLeaderboard = EntitiesDtoMapper.ToEntities(leaderboards.LocalLeaderboard);

        return new LeaderboardsReceivedEventArgs(globalLeaderboard, rankLeaderboard, localLeaderboard);
    }
}
