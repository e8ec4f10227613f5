/*
 * Issues a GET for ladder leaderboards and converts the returned LadderLeaderboard into
 * LadderLeaderboardsData for the event args.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

public sealed class GetLadderLeaderboardsOperation : AuthorizedOperation<LadderLeaderboardReceivedEventArgs>
{
    public GetLadderLeaderboardsOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Get;
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<LadderLeaderboard>);
    }

    protected override LadderLeaderboardReceivedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        // The outer cast relies on GetResponseOkObjectType naming ResponseOk<LadderLeaderboard>
        // and throws InvalidCastException otherwise; ToEntity then maps the DTO to domain data.
        var dto = (LadderLeaderboard)((ResponseOk<LadderLeaderboard>)responseOk).Content;
        LadderLeaderboardsData list = dto.ToEntity();
        Logger.Log(string.Format("Process GET LADDER LEADERBOARDS operation response."), "NETWORKING");

        return new LadderLeaderboardReceivedEventArgs(list);
    }
}
