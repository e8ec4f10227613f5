/*
 * Sends a PUT request to add a VIP subscription and turns the server's reply into
 * VipSubscriptionEventArgs carrying the new balance, skill points and subscription entity. The
 * constructor fixes the HTTP verb. GetResponseOkObjectType names the typed response, and
 * GetSucceededArgs casts to that same type and maps the subscription DTO to an entity.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

using UnityEngine;

public sealed class AddVipSubscriptionOperation : AuthorizedOperation<VipSubscriptionEventArgs>
{
    public AddVipSubscriptionOperation(
        IRestClient webClient,
        IPocketTroopsOperationsFailureHandler operationsFailureHandler,
        string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Put;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<BuyVipSubscriptionResponseDTO>);
    }

    protected override VipSubscriptionEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        // This cast must match the type returned by GetResponseOkObjectType; if they differ, it
        // throws InvalidCastException.
        var response = (ResponseOk<BuyVipSubscriptionResponseDTO>)responseOk;
        var buyVipResult = response.Content;

        Logger.Log($"Process ADD VIP SUBSCRIPTION operation response.", "NETWORKING");

        Money money = buyVipResult.Balance;
        int skills = buyVipResult.SkillPoints;
        var vipSubscription = EntitiesDtoMapper.ToEntity(buyVipResult.VipSubscription);

        return new VipSubscriptionEventArgs(money, skills, vipSubscription);
    }
}
