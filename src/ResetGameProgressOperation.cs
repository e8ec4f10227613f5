/*
 * Posts a request to reset the player's game progress and reports success with plain EventArgs,
 * reading no content from the reply.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

public class ResetGameProgressOperation : AuthorizedOperation<EventArgs>
{
    public ResetGameProgressOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) 
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Post;
    }

    protected override Type GetResponseOkObjectType() {
        // The untyped ResponseOk is enough, since GetSucceededArgs reads nothing from the reply.
        return typeof(ResponseOk);
    }

    protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        Logger.Log($"Process RESET GAME PROGRESS operation response.", "NETWORKING");
        return new EventArgs();
    }
}
