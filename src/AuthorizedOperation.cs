/*
 * Base for requests that carry the stored auth token as a header. It sends 401 responses to the
 * failure handler's HandleUnauthorizedError instead of the shared error path.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

public abstract class AuthorizedOperation<TSucceededArgs> : BasePocketTroopersOperation<TSucceededArgs>
{
    protected AuthorizedOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        // The token is read only once, here, so an operation built before SetToken or after
        // ResetToken is sent without the header.
        if(AuthorizationContext.AuthToken != null)
            AddHeader(RequestHeaders.Authentication, AuthorizationContext.AuthToken);
    }

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        // A 401 stops here and skips the API-error decoding in the base class. Every other status
        // goes to the base class unchanged.
        if (errorHandleResult.Response.StatusCode == HttpStatusCode.UNAUTHORIZED)
        {
            HandleUnauthorizedError();
        }
        else
        {
            base.ProcessResponseError(errorHandleResult);
        }
    }

    private void HandleUnauthorizedError()
    {
        var failureHandler = (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler;
        failureHandler.HandleUnauthorizedError();
    }
}
