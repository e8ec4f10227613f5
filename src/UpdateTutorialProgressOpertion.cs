/*
 * Sends a PUT request to update tutorial progress and reports success with EventArgs.Empty,
 * reading nothing from the reply.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

public class UpdateTutorialProgressOpertion : AuthorizedOperation<EventArgs>
{
    public UpdateTutorialProgressOpertion(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) 
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Put;
    }

    /// <summary>
    /// There is no GetResponseOkObjectType override here, so the base class's response type
    /// applies.
    /// </summary>
    protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        Logger.Log($"Process UPDATE TUTORIAL PROGRESS operation response.", "NETWORKING");
        return EventArgs.Empty;
    }
}
