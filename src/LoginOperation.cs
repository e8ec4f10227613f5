/*
 * Posts login data. On success it stores the client configuration and auth token, then returns the
 * player profile, notifications, config and account-changed flag. Four API error codes become
 * AuthorizationFailureReason values raised through Failed, and any other code goes to the base
 * handler. The constructor registers SkillParametersConverter on the serializer settings before
 * any request is made.
 */
using System;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;

public sealed class LoginOperation : BasePocketTroopersOperation<LoginSucceededEventArgs>
{
    public event Action<AuthorizationResponseErrorEventArgs> Failed;
    private readonly GameConfigurationStorage gameConfigurationStorage;
    private readonly LoginData loginData;

    public LoginOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, LoginData data, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        gameConfigurationStorage = data.GameConfigurationStorage;
        loginData = data;
        // Serializer is cast to the concrete JSONSerializer to reach its Settings; the cast throws
        // if Serializer is another type.
        var jsonSerializer = (JSONSerializer)Serializer;
        jsonSerializer.Settings.Converters.Add(new SkillParametersConverter());
        RestRequestType = RequestType.Post;
    }

    public override string Body
    {
        // The body is built from loginData on every read, so it reflects the LoginData as it
        // stands when read.
        get { return Serializer.Serialize(loginData.ToDTO()); }
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<LoginResponseDTO>);
    }

    protected override LoginSucceededEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        LoginResponseDTO response = ((ResponseOk<LoginResponseDTO>)responseOk).Content;
        PlayerProfileData player = response.Player.ToEntity();
        return new LoginSucceededEventArgs(player, response.AttackedNotifications, response.Config, response.IsAccountChanged, response.InboxNotifications, response.SocialInboxNotifications);
    }

    protected override LoginSucceededEventArgs ProcessResponseOk(object response)
    {
        LoginResponseDTO content = ((ResponseOk<LoginResponseDTO>)response).Content;
        // The configuration and token are stored before delegating to the base, so both are in
        // place by the time the base returns the event args.
        UpdateGameConfiguration(content.Config);
        // This reads content.Player.AuthToken, so it assumes the response includes a Player.
        AuthorizationContext.SetToken(content.Player.AuthToken);
        Logger.Log(
            string.Format("Process LOGIN operation response. ArmyName: {0}.", content.Player.Name),
            "NETWORKING");
        return base.ProcessResponseOk(response);
    }

    protected override void ProcessApiError(ResponseError responseError)
    {
        var e = new AuthorizationResponseErrorEventArgs { ErrorMessage = responseError.Message };
        switch (responseError.Code)
        {
            case ApiErrorCode.LoginOperationPlayerNotFound:
                e.FailureReason = AuthorizationFailureReason.PlayerNotFound;
                // Each mapped code raises Failed and skips base.ProcessApiError, so with no
                // subscriber nothing more happens for it.
                OnFailed(e);
                break;
            case ApiErrorCode.InvalidSignatureForLoginOperationRequest:
                e.FailureReason = AuthorizationFailureReason.InvalidRequestSignature;
                OnFailed(e);
                break;
            case ApiErrorCode.SocialInvalidSocialPlatformCredentials:
                e.FailureReason = AuthorizationFailureReason.InvalidSocialCredentials;
                OnFailed(e);
                break;
            case ApiErrorCode.InvalidDtoForLoginOperationRequest:
                e.FailureReason = AuthorizationFailureReason.InvalidRequestDTO;
                OnFailed(e);
                break;
            default:
                base.ProcessApiError(responseError);
                break;
        }
    }

    private void OnFailed(AuthorizationResponseErrorEventArgs e)
    {
        // The local copy stops a concurrent unsubscribe from nulling the delegate between the
        // check and the call.
        var handler = Failed;
        if (handler != null)
        {
            handler(e);
        }
    }

    /// <summary>
    /// When the response has no config, the existing storage is only marked ready to use; otherwise
    /// the new config is handed to StoreConfiguration.
    /// </summary>
    private void UpdateGameConfiguration(ClientConfig e)
    {
        if (e != null)
        {
            gameConfigurationStorage.StoreConfiguration(e);
        }
        else
        {
            gameConfigurationStorage.SetAsReadyToUse();
        }
    }
}
