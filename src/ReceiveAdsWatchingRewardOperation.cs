/*
 * Posts a request to claim the reward for watching an ad and reports the new balance, skill points
 * and mapped reward entities as ApplyAdRewardEventArgs.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class ReceiveAdsWatchingRewardOperation : AuthorizedOperation<ApplyAdRewardEventArgs>
{
    public ReceiveAdsWatchingRewardOperation(
        IRestClient webClient,
        IPocketTroopsOperationsFailureHandler operationsFailureHandler,
        string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Post;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<ApplyAdRewardResponseDTO>);
    }

    protected override ApplyAdRewardEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<ApplyAdRewardResponseDTO>)responseOk;
        var receiveRespose = response.Content;
        var balance = receiveRespose.Balance;
        var skillPoints = receiveRespose.SkillPoints;
        // The rewards sit one level down, under AdRewards, which must be present in the reply.
        var rewards = EntitiesDtoMapper.ToEntity(receiveRespose.AdRewards.Rewards);

        Logger.Log($"Process REVEIVE ADS REWARD operation response. Money: {balance}, SkillPoints: {skillPoints}.", "NETWORKING");
        // Balance and SkillPoints are read again from the DTO; they are the same values held in
        // the locals used for the log.
        return new ApplyAdRewardEventArgs(receiveRespose.Balance, receiveRespose.SkillPoints, rewards);
    }
}
