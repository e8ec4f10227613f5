/*
 * Sends a PUT request to synchronize the VIP subscription and reports balance, skill points and
 * the mapped subscription as VipSubscriptionEventArgs. The reply has the same
 * BuyVipSubscriptionResponseDTO shape as in AddVipSubscriptionOperation, so both produce the same
 * event args.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class SynchronizeVipSubscriptionOperation : AuthorizedOperation<VipSubscriptionEventArgs>
{
    public SynchronizeVipSubscriptionOperation(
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
        // This cast must stay in step with GetResponseOkObjectType, or it throws
        // InvalidCastException.
        var response = (ResponseOk<BuyVipSubscriptionResponseDTO>)responseOk;
        var syncResult = response.Content;

        Logger.Log($"Process SYNCHRONIZE VIP SUBSCRIPTION operation response.", "NETWORKING");

        Money money = syncResult.Balance;
        int skills = syncResult.SkillPoints;
        var vipSubscription = EntitiesDtoMapper.ToEntity(syncResult.VipSubscription);

        return new VipSubscriptionEventArgs(money, skills, vipSubscription);
    }
}
