/*
 * Builds the login and registration operations for a player known only by the device id, each
 * aimed at a path under the current game's server URL. The social network connect and relink calls
 * throw NotSupportedException instead of building an operation.
 */
using System;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.PocketTroopers;

/// <summary>
/// Builds the login and registration requests of a player known by the device id alone; a device
/// is no social network, so connecting and relinking are not supported here.
/// </summary>
public sealed class DeviceAuthorizationComponent : RestComponent, IAuthorizationComponent
{
    public DeviceAuthorizationComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    /// <summary>
    /// Casts the handler kept by the base back to the game-specific type the constructor takes, so
    /// the operations get that narrower interface.
    /// </summary>
    private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
    }

    /// <summary>
    /// Read anew on each call, so requests use the server URL of the game current at that moment; a
    /// null game makes both builders throw.
    /// </summary>
    private Game Game { get { return GameContext.Game; } }

    public IAsyncOperation<LoginSucceededEventArgs> Login(LoginData data)
    {
        // Logging reads data.GameConfigurationStorage, so it must not be null here.
        Logger.Log(
            string.Format(
                "Create DEVICE LOGIN operation. Params: deviceId: {0}, Config version: {1}",
                data.DeviceId,
                data.GameConfigurationStorage.ConfigVersion));

        // The server URL is joined as is, with no separator added, so a trailing slash on it would
        // give a double slash.
        string resourceUrl = Game.ServerUrl + "/api/account/device/login";
        return new LoginOperation(WebClient, PocketTroopsOperationsFailureHandler, data, resourceUrl);
    }

    public IAsyncOperation<RegistrationSucceededEventArgs> Registration(RegistrationData data)
    {
        Logger.Log(string.Format("Create DEVICE REGISTRATION operation. Params: deviceId: {0}, army name: {1}", data.DeviceId, data.ArmyName));

        string resourceUrl = Game.ServerUrl + "/api/account/device/register";
        return new RegistrationOperation(WebClient, PocketTroopsOperationsFailureHandler, data, resourceUrl);
    }

    public IAsyncOperation<SocialNetworkConnectEventArgs> ConnectToSocialNetwork(SocialConnectData data)
    {
        throw new NotSupportedException();
    }

    public IAsyncOperation<SocialNetworkConnectEventArgs> RelinkSocialNetworkAccount(SocialConnectData data)
    {
        throw new NotSupportedException();
    }
}
