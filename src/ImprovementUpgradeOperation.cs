/*
 * Sends a PUT with no body and returns the full player profile from the response as
 * ImprovementUpgradeSucceededEventArgs.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public class ImprovementUpgradeOperation : AuthorizedOperation<ImprovementUpgradeSucceededEventArgs>
{
    public ImprovementUpgradeOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Put;
    }

    protected override Type GetResponseOkObjectType()
    {
        // The server answers with an entire player record wrapped in ResponseOk.
        return typeof(ResponseOk<PlayerDTO>);
    }

    protected override ImprovementUpgradeSucceededEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        PlayerDTO playerDTO = ((ResponseOk<PlayerDTO>)responseOk).Content;
        // The whole PlayerDTO is converted, so listeners receive a complete PlayerProfileData.
        PlayerProfileData player = playerDTO.ToEntity();
        Logger.Log("Process UPGRADE ROOM IMPROVEMENT operation response", "NETWORKING");

        return new ImprovementUpgradeSucceededEventArgs(player);
    }
}
