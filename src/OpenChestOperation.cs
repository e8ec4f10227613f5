/*
 * Posts a request to open a chest and reports what changed: balance, skill points, rewards,
 * arsenal, VIP subscription and temporary skills, all in one CollectRewardOperationEventArgs.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class OpenChestOperation : AuthorizedOperation<CollectRewardOperationEventArgs>
{
    public OpenChestOperation(
        IRestClient webClient,
        IPocketTroopsOperationsFailureHandler operationsFailureHandler,
        string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Post;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<CollectRewardOperationDTO>);
    }

    protected override CollectRewardOperationEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<CollectRewardOperationDTO>)responseOk;
        var operationResult = response.Content;

        var arsenal = EntitiesDtoMapper.ToEntity(operationResult.Arsenal);
        // Temporary skills are read from inside the arsenal DTO, so Arsenal must be present for
        // both this line and the one above.
        var temporarySkills = EntitiesDtoMapper.ToEntity(operationResult.Arsenal.TemporarySkills);
        var vipSubscriptionData = EntitiesDtoMapper.ToEntity(operationResult.VipSubscription);

        Logger.Log("Process OPEN CHEST operation response.", "NETWORKING");
        // Rewards are passed through from the DTO without mapping, and the argument order must
        // follow the CollectRewardOperationEventArgs constructor.
        return new CollectRewardOperationEventArgs(
            operationResult.Balance,
            operationResult.SkillPoints,
            operationResult.Rewards,
            arsenal,
            vipSubscriptionData,
            temporarySkills);
    }
}
