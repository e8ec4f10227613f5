/*
 * Fetches the game server address with a plain GET. Unlike the other operations here it derives
 * from BaseOperation rather than an authorized one. The success body is read directly as
 * ServerUrlData with no ResponseOk wrapper, and error bodies are kept as raw strings. A NotFound
 * or Conflict status is treated as an outdated client and sent to the failure handler's
 * new-version path instead of the base error handling.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

public sealed class GetServerUrlOperation : BaseOperation<ServerUrlEventArgs>
{
    public GetServerUrlOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Get;
    }

    protected override object DeserializeResponseError(string responseString)
    {
        return responseString;
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ServerUrlData);
    }

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        switch (errorHandleResult.Response.StatusCode)
        {
            case HttpStatusCode.NotFound:
            case HttpStatusCode.Conflict:
                // Both statuses end here without calling base.ProcessResponseError.
                Logger.LogWarning("Server URL is not found. The client version is deprecated. The client should be updated.");
                HandleNewClientVersionAvailable();
                break;
            default:
                base.ProcessResponseError(errorHandleResult);
                break;
        }
    }

    protected override ServerUrlEventArgs ProcessResponseOk(object response)
    {
        var content = (ServerUrlData)response;
        Logger.Log(string.Format("Process GET SERVER URL operation response. Uri: {0}, IsProduction {1}, CompressRequestContentSizeThreshold: {2}", content.Uri, content.IsProduction, content.CompressRequestContentSizeThreshold), "NETWORKING");

        return new ServerUrlEventArgs(content);
    }

    private void HandleNewClientVersionAvailable()
    {
        // OperationsFailureHandler is cast back to IPocketTroopsOperationsFailureHandler to reach
        // HandleNewClientVersionIsAvailable.
        var handler = (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler;
        handler.HandleNewClientVersionIsAvailable();
    }
}
