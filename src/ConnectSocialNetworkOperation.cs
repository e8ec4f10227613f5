/*
 * Posts social-network connect data; on success it returns the new balance, skill points and
 * connection entity. Error bodies are read as SocialConnectResponseError so that army names can be
 * pulled out of them. Four error codes map to AuthorizationFailureReason values raised through
 * Failed, and any other code goes to the base handling.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class ConnectSocialNetworkOperation : AuthorizedOperation<SocialNetworkConnectEventArgs>
{
    /// <summary>
    /// Raised only for the four API error codes mapped in ProcessApiError. The two account-conflict
    /// codes also carry army names.
    /// </summary>
    public event Action<AuthorizationResponseErrorEventArgs> Failed;

    private readonly SocialConnectData connectData;

    public ConnectSocialNetworkOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, SocialConnectData data, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        connectData = data;
        RestRequestType = RequestType.Post;
    }

    public override string Body
    {
        // The body is converted and serialized on every read, so changes to the SocialConnectData
        // object made before Body is read are included.
        get { return Serializer.Serialize(connectData.ToDTO()); }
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
        // Deserializing into this richer error type is what lets the cases below cast
        // responseError and read the army names.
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
            case ApiErrorCode.SocialDeviceAlreadyExistAndHasActiveSocialAccount:
                // The cast holds only when the error object came from DeserializeResponseError
                // above. This case fills both army names; the next case fills only DeviceArmyName.
                var error = (SocialConnectResponseError)responseError;
                e.FailureReason = AuthorizationFailureReason.SocialAccountSwitchOrRelink;
                e.DeviceArmyName = error.DeviceArmyName;
                e.SocialAccountArmyName = error.SocialAccountArmyName;
                OnFailed(e);
                break;
            case ApiErrorCode.SocialDeviceAlreadyExistsAndAccountDetached:
                error = (SocialConnectResponseError)responseError;
                e.FailureReason = AuthorizationFailureReason.SocialAccountSkipOrRelink;
                e.DeviceArmyName = error.DeviceArmyName;
                OnFailed(e);
                break;
            default:
                // The mapped codes never reach the base handler, so with no Failed subscriber
                // their handling ends here.
                base.ProcessApiError(responseError);
                break;
        }
    }

    private void OnFailed(AuthorizationResponseErrorEventArgs e)
    {
        // Copying the delegate to a local stops a concurrent unsubscribe from nulling it between
        // the check and the call.
        var handler = Failed;
        if (handler != null)
        {
            handler(e);
        }
    }
}
