/*
 * Creates the account requests for logging in through the VK social network and for connecting or
 * relinking a VK account. Login, connect and relink each build a URL under the VK account path of
 * the current server address and return an operation that carries the supplied data. Registration
 * is not available through this component and throws when called.
 */
using System;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.Operations.Login;
using Dranera.PocketTroopers.Communication.Operations.Registration;
using Dranera.PocketTroopers.Communication.Operations.Social;
using Dranera.PocketTroopers.Communication.Operations.Social.Vk;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public sealed class VkAuthorizationComponent : RestComponent, IAuthorizationComponent
{
    public VkAuthorizationComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
    }

    private Game Game { get { return GameContext.Game; } }

    public IAsyncOperation<LoginSucceededEventArgs> Login(LoginData data)
    {
        // The cast requires callers to pass SocialNetworkLoginData; any other LoginData subtype
        // throws InvalidCastException here, before anything is logged or built.
        var loginData = (SocialNetworkLoginData)data;
        // Reads GameConfigurationStorage through loginData, so a null storage throws
        // NullReferenceException while the log message is built.
        Logger.Log(
            string.Format(
                "Create VK LOGIN operation. Params: deviceId: {0}, Config version: {1}",
                loginData.DeviceId,
                loginData.GameConfigurationStorage.ConfigVersion));

        string resourceUrl = Game.ServerUrl + "/api/account/vk/login";
        return new LoginOperation(WebClient, PocketTroopsOperationsFailureHandler, loginData, resourceUrl);
    }

    public IAsyncOperation<RegistrationSucceededEventArgs> Registration(RegistrationData data)
    {
        // Throws at the call itself, not through a returned operation.
        throw new NotSupportedException();
    }

    public IAsyncOperation<SocialNetworkConnectEventArgs> ConnectToSocialNetwork(SocialConnectData data)
    {
        Logger.Log(string.Format("Create VK CONNECT operation."));

        string resourceUrl = Game.ServerUrl + "/api/account/vk/connect";
        var restOperation = new ConnectSocialNetworkOperation(WebClient, PocketTroopsOperationsFailureHandler, data, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<SocialNetworkConnectEventArgs> RelinkSocialNetworkAccount(SocialConnectData data)
    {
        Logger.Log(string.Format("Create VK Relink operation."));

        string resourceUrl = Game.ServerUrl + "/api/account/vk/relink";
        // Relink differs from connect only in its path and operation type; both receive the same
        // data argument the caller passed.
        var restOperation = new RelinkSocialNetworkOperation(WebClient, PocketTroopsOperationsFailureHandler, data, resourceUrl);
        return restOperation;
    }
}
