/*
 * A PATCH request that collects the defense reward and returns the player's new balance and skill
 * points.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public class CollectDefenseRewardOperation : AuthorizedOperation<PlayerResourcesEventArgs>
{
    public CollectDefenseRewardOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        // PATCH is required by this endpoint; the URL comes from the caller.
        RestRequestType = RequestType.PATCH;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        // Tells the base class to deserialize the body as ResponseOk<PlayerResourcesDTO>, which is
        // what GetSucceededArgs casts to.
        return typeof(ResponseOk<PlayerResourcesDTO>);
    }

    protected override PlayerResourcesEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var content = ((ResponseOk<PlayerResourcesDTO>)responseOk).Content;
        var balance = content.Balance;
        var skillpoints = content.SkillPoints;
        Logger.Log("Process CollectDefenseRewardOperation response.", LogTags.NETWORKING);
        // Both values are taken from the response, so they are the server's totals.
        return new PlayerResourcesEventArgs(balance, skillpoints);
    }
}
