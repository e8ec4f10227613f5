/*
 * Common base for the game's REST operations. The constructor adds client version, API version and
 * JSON content-type headers. A successful response is cast to ResponseOk, used to update the
 * server clock offset, and then handed to the subclass's GetSucceededArgs. An error response with
 * status 409 or 500 that carries error data is decoded as a ResponseError and routed by code to
 * the failure handler. Any other error goes to the generic base handling.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;

public abstract class BasePocketTroopersOperation<TSucceededArgs> : BaseOperation<TSucceededArgs>
{
    /// <summary>
    /// Receives the object built from the type that GetResponseOkObjectType returns, so a subclass
    /// that returns ResponseOk&lt;T&gt; there casts back to ResponseOk&lt;T&gt; here.
    /// </summary>
    protected abstract TSucceededArgs GetSucceededArgs(ResponseOk responseOk);

    protected BasePocketTroopersOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        var clientVersion = ConfigurationManager<AppConfiguration>.Configuration.Version;
        AddHeader(RequestHeaders.ClientVersion, clientVersion);
        AddHeader(RequestHeaders.ApiVersion, "1");
        AddHeader("Content-Type", "application/json; charset=utf-8");
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk);
    }

    protected override object DeserializeResponseError(string responseString)
    {
        return Serializer.Deserialize<ResponseError>(responseString);
    }

    /// <summary>
    /// Virtual so that subclasses can catch their own error codes and pass every other code back
    /// here. Codes without a case here reach HandleUnkownApiError.
    /// </summary>
    protected virtual void ProcessApiError(ResponseError responseError)
    {
        switch (responseError.Code)
        {
            case ApiErrorCode.InternalServerError:
                Logger.LogWarning("API Internal server error.", LogTags.NETWORKING);
                HandleInternalServerError();
                break;
            case ApiErrorCode.NewClientAvailable:
                Logger.LogWarning("New client version is available. The client should be updated.", LogTags.NETWORKING);
                HandleNewClientVersionAvailable();
                break;
            default:
                HandleUnknownApiError();
                break;
        }
    }

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        var processedByMoreCommonHandler = false;
        // Only 409 and 500 are read as API errors. Every other status, and a 409 or 500 without
        // decoded error data, falls through to the base handling below.
        switch (errorHandleResult.Response.StatusCode)
        {
            case HttpStatusCode.CONFLICT:
            case HttpStatusCode.INTERNAL_SERVER_ERROR:
                processedByMoreCommonHandler = TryProcessApiError(errorHandleResult);
                break;
        }

        if (processedByMoreCommonHandler == false)
        {
            base.ProcessResponseError(errorHandleResult);
        }
    }

    protected override TSucceededArgs ProcessResponseOk(object response)
    {
        var responseOk = (ResponseOk)response;
        // The server time is applied before the subclass builds its result, so the offset is
        // already current when a success handler runs.
        UpdateServerDeltaTime(responseOk.ServerTime);
        return GetSucceededArgs(responseOk);
    }

    private bool TryProcessApiError(ResponseErrorHandleResult errorHandleResult)
    {
        if (errorHandleResult.HasErrorData)
        {
            // HasErrorData guards this cast; the data was produced by DeserializeResponseError
            // above.
            var responseError = (ResponseError)errorHandleResult.ErrorData;
            Logger.LogWarning(string.Format("Operation has failed with API error. Operation: {0}, API error code: {1}, Message: {2}",
                GetType().Name, responseError.Code, responseError.Message), LogTags.NETWORKING);
            ProcessApiError(responseError);
            return true;
        }
        return false;
    }

    private void HandleUnknownApiError()
    {
        var failureHandler = (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler;
        failureHandler.HandleUnkownApiError();
    }

    private void HandleNewClientVersionAvailable()
    {
        var failureHandler = (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler;
        failureHandler.HandleNewClientVersionIsAvailable();
    }

    private void HandleInternalServerError()
    {
        var failureHandler = (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler;
        failureHandler.HandleInternalServerError();
    }

    private void UpdateServerDeltaTime(System.DateTime serverUtcTime)
    {
        // RTT is the round-trip time of this request, and ServerTime uses it to adjust the offset
        // it computes from the server's UTC time.
        Logger.Log(string.Format("Updating delta time with server. Server UTC Time: {0}, Response Time: {1}", serverUtcTime, RTT), LogTags.NETWORKING);
        ServerTime.UpdateServerDeltaTime(serverUtcTime, RTT);
    }
}
