/*
 * Sends a PUT request to buy a resource and reports the player's updated balance and skill points
 * as PlayerResourcesEventArgs. GetResponseOkObjectType and the cast in GetSucceededArgs both use
 * ResponseOk<PlayerResourcesDTO>, so they must be changed together.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public class BuyResourceOperation : AuthorizedOperation<PlayerResourcesEventArgs>
{
    public BuyResourceOperation(
        IRestClient webClient,
        IPocketTroopsOperationsFailureHandler operationsFailureHandler,
        string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Put;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<PlayerResourcesDTO>);
    }

    protected override PlayerResourcesEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<PlayerResourcesDTO>)responseOk;
        var buyResult = response.Content;

        Money money = buyResult.Balance;
        int skillPoints = buyResult.SkillPoints;

        // The values are logged after being read, so the log shows exactly what is passed to the
        // event args.
        Logger.Log($"Process PLAYER BUY RESOURCE operation response. Money: {money}, SkillPoints: {skillPoints}.", "NETWORKING");
        return new PlayerResourcesEventArgs(money, skillPoints);
    }
}
