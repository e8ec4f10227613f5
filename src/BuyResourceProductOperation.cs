/*
 * Sends a PUT request to buy a resource product and reports which product was bought, along with
 * the updated balance and skill points. The reply is read as
 * ResponseOk<BuyResourceProductResponseDTO>, the same type GetResponseOkObjectType returns, so the
 * cast in GetSucceededArgs holds.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

using UnityEngine;

public sealed class BuyResourceProductOperation : AuthorizedOperation<ResourceProductOperationEventArgs>
{
    public BuyResourceProductOperation(
        IRestClient webClient,
        IPocketTroopsOperationsFailureHandler operationsFailureHandler,
        string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Put;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<BuyResourceProductResponseDTO>);
    }

    protected override ResourceProductOperationEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<BuyResourceProductResponseDTO>)responseOk;
        var buyResult = response.Content;

        Logger.Log($"Process BUY RESOURCE PRODUCT operation response. Balance: {buyResult.Balance}, Skill Points: {buyResult.SkillPoints}", "NETWORKING");

        Money balance = buyResult.Balance;
        int skillPoints = buyResult.SkillPoints;
        // ProductId comes from the server reply, not from the request, so listeners learn which
        // product the server applied.
        return new ResourceProductOperationEventArgs(buyResult.ProductId, balance, skillPoints);
    }
}
