using System;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.PocketTroopers;

/// <summary>
/// Builds the login, connect and relink requests of one social network under
/// "/api/account/{network}/"; accounts of a social network are never registered directly, they
/// enter through login or through connecting a device account.
/// </summary>
public abstract class SocialNetworkAuthorizationComponent : RestComponent, IAuthorizationComponent
{
    private readonly string networkPath;

    protected SocialNetworkAuthorizationComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string networkPath)
        : base(webClient, operationsFailureHandler)
    {
        this.networkPath = networkPath;
    }

    private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
    }

    private Game Game { get { return GameContext.Game; } }

    public IAsyncOperation<LoginSucceededEventArgs> Login(LoginData data)
    {
        // Only the social subtype carries the network id the server looks the account up by.
        var loginData = (SocialNetworkLoginData)data;
        Logger.Log(
            string.Format(
                "Create {0} LOGIN operation. Params: deviceId: {1}, Config version: {2}",
                networkPath,
                loginData.DeviceId,
                loginData.GameConfigurationStorage.ConfigVersion));

        return new LoginOperation(WebClient, PocketTroopsOperationsFailureHandler, loginData, GetUrl("login"));
    }

    public IAsyncOperation<RegistrationSucceededEventArgs> Registration(RegistrationData data)
    {
        throw new NotSupportedException();
    }

    public IAsyncOperation<SocialNetworkConnectEventArgs> ConnectToSocialNetwork(SocialConnectData data)
    {
        Logger.Log(string.Format("Create {0} CONNECT operation.", networkPath));
        return new ConnectSocialNetworkOperation(WebClient, PocketTroopsOperationsFailureHandler, data, GetUrl("connect"));
    }

    public IAsyncOperation<SocialNetworkConnectEventArgs> RelinkSocialNetworkAccount(SocialConnectData data)
    {
        Logger.Log(string.Format("Create {0} RELINK operation.", networkPath));
        return new RelinkSocialNetworkOperation(WebClient, PocketTroopsOperationsFailureHandler, data, GetUrl("relink"));
    }

    private string GetUrl(string action)
    {
        return string.Format("{0}/api/account/{1}/{2}", Game.ServerUrl, networkPath, action);
    }
}
