/*
 * Posts social connect data to relink an account and, on success, returns the balance, skill
 * points and connection entity. It uses the same response and error-body types as
 * ConnectSocialNetworkOperation. Its error mapping differs: it handles a relink-limit code and a
 * cannot-disconnect code, the latter carrying both army names. Unmatched codes go to the base
 * handler.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class RelinkSocialNetworkOperation : AuthorizedOperation<SocialNetworkConnectEventArgs>
{
    /// <summary>
    /// Raised only for the four codes handled in ProcessApiError, never for other errors.
    /// </summary>
    public event Action<AuthorizationResponseErrorEventArgs> Failed;

    private readonly SocialConnectData relinkData;

    public RelinkSocialNetworkOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, SocialConnectData data, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        relinkData = data;
        RestRequestType = RequestType.Post;
    }

    public override string Body
    {
        // ToDTO and serialization run again on every read of Body.
        get { return Serializer.Serialize(relinkData.ToDTO()); }
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<SocialConnectResponseDTO>);
    }

    protected override SocialNetworkConnectEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<SocialConnectResponseDTO>)responseOk;
        SocialConnectResponseDTO dto = response.Content;
        Money money = dto.Balance;
        var skillPoints = dto.SkillPoints;
        SocialConnectionData socialConnection = dto.SocialConnection.ToEntity();
        Logger.Log(string.Format("Process Connect To Social Network operation response. Money: {0}, SkillPoints: {1}.", money, skillPoints), "NETWORKING");

        return new SocialNetworkConnectEventArgs(money, skillPoints, socialConnection);
    }

    protected override object DeserializeResponseError(string responseString)
    {
        // Reading error bodies as SocialConnectResponseError is what makes the cast in the
        // cannot-disconnect case valid.
        return Serializer.Deserialize<SocialConnectResponseError>(responseString);
    }

    protected override void ProcessApiError(ResponseError responseError)
    {
        var e = new AuthorizationResponseErrorEventArgs { ErrorMessage = responseError.Message };

        switch (responseError.Code)
        {
            case ApiErrorCode.InvalidDtoForConnectToSocialNetworkOperationRequest:
                e.FailureReason = AuthorizationFailureReason.InvalidRequestDTO;
                OnFailed(e);
                break;
            case ApiErrorCode.SocialInvalidSocialPlatformCredentials:
                e.FailureReason = AuthorizationFailureReason.InvalidSocialCredentials;
                OnFailed(e);
                break;
            case ApiErrorCode.SocialDeviceAlreadyReachedRelinkLimit:
                // For the relink limit only the reason is set; no army names are copied.
                e.FailureReason = AuthorizationFailureReason.SocialAccountRelinkLimitExceeded;
                OnFailed(e);
                break;
            case ApiErrorCode.SocialCanNotDisconnectCurrentSocialAccount:
                // This cast works only for an error built by DeserializeResponseError above; both
                // army names are then copied for the listener.
                var error = (SocialConnectResponseError)responseError;
                e.FailureReason = AuthorizationFailureReason.SocialAccountCanNotBeDisconnected;
                e.SocialAccountArmyName = error.SocialAccountArmyName;
                e.DeviceArmyName = error.DeviceArmyName;
                OnFailed(e);
                break;
            default:
                // Handled codes never reach the base, so with no Failed subscriber they have no
                // further effect in this method.
                base.ProcessApiError(responseError);
                break;
        }
    }

    private void OnFailed(AuthorizationResponseErrorEventArgs e)
    {
        // A local copy of the delegate stops an unsubscribe between the null check and the call
        // from causing a null invocation.
        var handler = Failed;
        if (handler != null)
        {
            handler(e);
        }
    }
}
