/*
 * A GET request that fetches the player's battle reports and passes them on as an array inside
 * BattlesReportsReceivedEventArgs.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

public sealed class GetBattlesReportsOperation : AuthorizedOperation<BattlesReportsReceivedEventArgs>
{
    public GetBattlesReportsOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Get;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        // The content is a JSON array, so the body is read as ResponseOk<BattleReport[]>.
        // GetSucceededArgs must cast to the same type.
        return typeof(ResponseOk<BattleReport[]>);
    }

    protected override BattlesReportsReceivedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var battleReports = ((ResponseOk<BattleReport[]>)responseOk).Content;
        // The array is passed on as received and is not copied or filtered.
        Logger.Log(string.Format("Process GET BATTLES' REPORTS operation response. Battles Count {0}.", battleReports.Length), LogTags.NETWORKING);
        return new BattlesReportsReceivedEventArgs(battleReports);
    }
}
