/*
 * Posts registration data. On success it saves the returned client configuration and auth token,
 * then returns the new player profile with that config. Three API error codes map to
 * AuthorizationFailureReason values raised through Failed, and any other code goes to the base
 * handler. The constructor registers SkillParametersConverter on the JSON serializer settings.
 */
using System;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;

public sealed class RegistrationOperation : BasePocketTroopersOperation<RegistrationSucceededEventArgs>
{
    public event Action<AuthorizationResponseErrorEventArgs> Failed;

    private readonly GameConfigurationStorage gameConfigurationStorage;
    private readonly RegistrationData registrationData;

    public RegistrationOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, RegistrationData data, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        gameConfigurationStorage = data.GameConfigurationStorage;
        registrationData = data;
        // The cast to JSONSerializer exposes Settings; it throws InvalidCastException if
        // Serializer is another type.
        var jsonSerializer = (JSONSerializer)Serializer;
        jsonSerializer.Settings.Converters.Add(new SkillParametersConverter());
        RestRequestType = RequestType.Post;
    }

    public override string Body
    {
        // The body is serialized from the current RegistrationData on every read, not cached as
        // ChangeNameOperation does.
        get { return Serializer.Serialize(registrationData.ToDTO()); }
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<RegistrationResponseDTO>);
    }

    protected override void ProcessApiError(ResponseError responseError)
    {
        var e = new AuthorizationResponseErrorEventArgs { ErrorMessage = responseError.Message };
        switch (responseError.Code)
        {
            case ApiErrorCode.InvalidSignatureForRegistrationOperationRequest:
                e.FailureReason = AuthorizationFailureReason.InvalidRequestSignature;
                OnFailed(e);
                break;
            case ApiErrorCode.InvalidDtoForRegistrationOperationRequest:
                e.FailureReason = AuthorizationFailureReason.InvalidRequestDTO;
                OnFailed(e);
                break;
            case ApiErrorCode.DeviceAlreadyExist:
                // Like the other mapped codes, this one stops at Failed and never reaches
                // base.ProcessApiError.
                e.FailureReason = AuthorizationFailureReason.DeviceAlreadyExist;
                OnFailed(e);
                break;
            default:
                base.ProcessApiError(responseError);
                break;
        }
    }

    protected override RegistrationSucceededEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        RegistrationResponseDTO response = ((ResponseOk<RegistrationResponseDTO>)responseOk).Content;
        PlayerProfileData player = response.Player.ToEntity();
        // Only the player and config are returned; unlike login, there are no notifications or
        // account-changed flag.
        return new RegistrationSucceededEventArgs(player, response.Config);
    }

    protected override RegistrationSucceededEventArgs ProcessResponseOk(object response)
    {
        RegistrationResponseDTO content = ((ResponseOk<RegistrationResponseDTO>)response).Content;
        // The config and token are stored first, so they are set before base.ProcessResponseOk
        // produces the event args; reading the token assumes content.Player is not null.
        UpdateGameConfiguration(content.Config);
        AuthorizationContext.SetToken(content.Player.AuthToken);
        Logger.Log(string.Format("Process REGISTRATION operation response. ArmyName: {0}.", content.Player.Name), "NETWORKING");
        return base.ProcessResponseOk(response);
    }

    private void OnFailed(AuthorizationResponseErrorEventArgs e)
    {
        // Copying the delegate to a local avoids a race with an unsubscribe between the null check
        // and the call.
        Action<AuthorizationResponseErrorEventArgs> handler = Failed;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void UpdateGameConfiguration(ClientConfig config)
    {
        // With no config in the response, the storage is only marked ready to use; a config that
        // is present is handed to StoreConfiguration.
        if (config != null)
        {
            gameConfigurationStorage.StoreConfiguration(config);
        }
        else
        {
            gameConfigurationStorage.SetAsReadyToUse();
        }
    }
}
