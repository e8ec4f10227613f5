using System;
using Dranera.PocketTroopers;
using Dranera.Unity.Common.Core;

/// <summary>
/// Signs the player in: with the device id, or through the social network the player connected
/// on this device, and registers new players with the device id. Each result is raised once as
/// LoginSucceeded/LoginFailed or RegistrationSucceeded/RegistrationFailed.
/// </summary>
public sealed class AuthorizationController
{
    private const string DEVICE_COMPONENT = "DEVICE_COMPONENT";
    private const string VK_COMPONENT = "VK_COMPONENT";
    private const string FACEBOOK_COMPONENT = "FACEBOOK_COMPONENT";
    private const string GAMECENTER_COMPONENT = "GAMECENTER_COMPONENT";
    private const string GOOGLE_PLAY_COMPONENT = "GOOGLE_PLAY_COMPONENT";

    private readonly Game game;

    private readonly IAuthorizationComponent deviceAuthorizationComponent;

    /// <summary>
    /// Initializes a new instance of the <see cref="AuthorizationController"/> class.
    /// </summary>
    /// <param name="game">The game whose server address, push id and storages the requests carry.</param>
    /// <param name="componentContainer">The container holding the authorization components by name.</param>
    /// <param name="vkManager">The VK manager.</param>
    /// <param name="facebookManager">The Facebook manager.</param>
    /// <param name="gameCenterManager">The Game Center manager.</param>
    /// <param name="googlePlayManager">The Google Play manager.</param>
    public AuthorizationController(
        Game game,
        IComponentContainer componentContainer,
        SocialNetworkManager vkManager,
        SocialNetworkManager facebookManager,
        SocialNetworkManager gameCenterManager,
        SocialNetworkManager googlePlayManager)
    {
        AssertUtils.NotNull(game, "game");
        AssertUtils.NotNull(componentContainer, "componentContainer");
        this.game = game;
        this.deviceAuthorizationComponent = componentContainer.GetComponent<IAuthorizationComponent>(DEVICE_COMPONENT);

        this.VKAuthorizationController = this.CreateSocialNetworkAuthorizationController(
            "VK", vkManager, componentContainer.GetComponent<IAuthorizationComponent>(VK_COMPONENT));
        this.FacebookAuthorizationController = this.CreateSocialNetworkAuthorizationController(
            "Facebook", facebookManager, componentContainer.GetComponent<IAuthorizationComponent>(FACEBOOK_COMPONENT));
        this.GameCenterAuthorizationController = this.CreateSocialNetworkAuthorizationController(
            "GameCenter", gameCenterManager, componentContainer.GetComponent<IAuthorizationComponent>(GAMECENTER_COMPONENT));
        this.GooglePlayAuthorizationController = this.CreateSocialNetworkAuthorizationController(
            "GooglePlay", googlePlayManager, componentContainer.GetComponent<IAuthorizationComponent>(GOOGLE_PLAY_COMPONENT));
    }

    /// <summary>
    /// Occurs when the player is logged in, by the device or by a social network.
    /// </summary>
    public event Action<LoginSucceededEventArgs> LoginSucceeded;

    /// <summary>
    /// Occurs when the server refuses the login; PlayerNotFound means the device is not registered.
    /// </summary>
    public event Action<AuthorizationResponseErrorEventArgs> LoginFailed;

    /// <summary>
    /// Occurs when a new player is registered with the device.
    /// </summary>
    public event Action<RegistrationSucceededEventArgs> RegistrationSucceeded;

    /// <summary>
    /// Occurs when the server refuses the registration.
    /// </summary>
    public event Action<AuthorizationResponseErrorEventArgs> RegistrationFailed;

    /// <summary>
    /// Occurs when a social network fails while the player signs in or connects through it.
    /// </summary>
    public event Action<SocialNetworkErrorEventArgs> SocialNetworkErrorOccurred;

    /// <summary>
    /// Gets a value indicating whether a login or registration request is waiting for its answer.
    /// </summary>
    public bool IsAuthorizationInProgress { get; private set; }

    /// <summary>
    /// Gets the authorization through VK.
    /// </summary>
    public SocialNetworkAuthorizationController VKAuthorizationController { get; private set; }

    /// <summary>
    /// Gets the authorization through Facebook.
    /// </summary>
    public SocialNetworkAuthorizationController FacebookAuthorizationController { get; private set; }

    /// <summary>
    /// Gets the authorization through Game Center.
    /// </summary>
    public SocialNetworkAuthorizationController GameCenterAuthorizationController { get; private set; }

    /// <summary>
    /// Gets the authorization through Google Play.
    /// </summary>
    public SocialNetworkAuthorizationController GooglePlayAuthorizationController { get; private set; }

    /// <summary>
    /// Logs the player in again: through the first social network the player is signed in to on
    /// this device, otherwise with the device id. Does nothing while another authorization runs.
    /// </summary>
    public void ReLogin()
    {
        if (this.IsAuthorizationInProgress)
        {
            Logger.LogWarning("Skip relogin. Reason: authorization is already in progress.", "AUTHORIZATION");
            return;
        }

        var socialNetworkController = this.FindLoggedInSocialNetworkController();
        if (socialNetworkController != null)
        {
            socialNetworkController.Login();
            return;
        }

        Logger.Log("Login with the device.", "AUTHORIZATION");
        this.Login(this.deviceAuthorizationComponent, new LoginData());
    }

    /// <summary>
    /// Registers a new player with this device under the given army name.
    /// </summary>
    /// <param name="armyName">The army name the player chose.</param>
    public void RegisterWithDevice(string armyName)
    {
        AssertUtils.NotEmpty(armyName, "armyName");

        var registrationData = new RegistrationData
        {
            DeviceId = DeviceIdentity.GetDeviceId(),
            ArmyName = armyName,
            Country = DeviceLocationWrapper.GetDeviceLocaleCountryCode(),
            PushWooshHardwareId = this.game.PushwooshId,
            GameConfigurationStorage = this.game.GameConfigurationStorage,
            MissionStorageContainer = this.game.MissionStorageContainer,
            ClientVersion = ConfigurationManager<AppConfiguration>.Configuration.Version
        };

        Logger.Log(string.Format("Register with the device. Army name: {0}.", armyName), "AUTHORIZATION");
        this.IsAuthorizationInProgress = true;
        var operation = (RegistrationOperation)this.deviceAuthorizationComponent.Registration(registrationData);
        operation.Succeeded += this.RegistrationOperation_Succeeded;
        operation.Failed += this.RegistrationOperation_Failed;
        operation.Send();
    }

    /// <summary>
    /// Sends a login request through the given component; the common device and version fields
    /// of the data are filled here.
    /// </summary>
    /// <param name="authorizationComponent">The component that builds the login request.</param>
    /// <param name="loginData">The login data, of the kind the component expects.</param>
    internal void Login(IAuthorizationComponent authorizationComponent, LoginData loginData)
    {
        loginData.DeviceId = DeviceIdentity.GetDeviceId();
        loginData.PushWooshHardwareId = this.game.PushwooshId;
        loginData.GameConfigurationStorage = this.game.GameConfigurationStorage;
        loginData.MissionStorageContainer = this.game.MissionStorageContainer;
        loginData.ClientVersion = ConfigurationManager<AppConfiguration>.Configuration.Version;

        this.IsAuthorizationInProgress = true;
        var operation = (LoginOperation)authorizationComponent.Login(loginData);
        operation.Succeeded += this.LoginOperation_Succeeded;
        operation.Failed += this.LoginOperation_Failed;
        operation.Send();
    }

    /// <summary>
    /// Raises <see cref="SocialNetworkErrorOccurred"/> for an error of a social network that was
    /// signing the player in or connecting.
    /// </summary>
    /// <param name="e">The error.</param>
    internal void OnSocialNetworkErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        this.IsAuthorizationInProgress = false;
        var handler = this.SocialNetworkErrorOccurred;
        if (handler != null)
        {
            handler(e);
        }
    }

    private SocialNetworkAuthorizationController CreateSocialNetworkAuthorizationController(
        string networkName,
        SocialNetworkManager socialNetworkManager,
        IAuthorizationComponent authorizationComponent)
    {
        return new SocialNetworkAuthorizationController(networkName, socialNetworkManager, authorizationComponent, this);
    }

    private SocialNetworkAuthorizationController FindLoggedInSocialNetworkController()
    {
        var controllers = new[]
        {
            this.VKAuthorizationController,
            this.FacebookAuthorizationController,
            this.GameCenterAuthorizationController,
            this.GooglePlayAuthorizationController
        };

        foreach (var controller in controllers)
        {
            if (controller.CanLogin)
            {
                return controller;
            }
        }

        return null;
    }

    private void LoginOperation_Succeeded(LoginSucceededEventArgs e)
    {
        this.IsAuthorizationInProgress = false;
        Logger.Log(string.Format("Login succeeded. Player: {0}.", e.ProfileData.Id), "AUTHORIZATION");
        var handler = this.LoginSucceeded;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void LoginOperation_Failed(AuthorizationResponseErrorEventArgs e)
    {
        this.IsAuthorizationInProgress = false;
        Logger.LogWarning(string.Format("Login failed. Reason: {0}, message: {1}.", e.FailureReason, e.ErrorMessage), "AUTHORIZATION");
        var handler = this.LoginFailed;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void RegistrationOperation_Succeeded(RegistrationSucceededEventArgs e)
    {
        this.IsAuthorizationInProgress = false;
        Logger.Log(string.Format("Registration succeeded. Player: {0}.", e.ProfileData.Id), "AUTHORIZATION");
        var handler = this.RegistrationSucceeded;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void RegistrationOperation_Failed(AuthorizationResponseErrorEventArgs e)
    {
        this.IsAuthorizationInProgress = false;
        Logger.LogWarning(string.Format("Registration failed. Reason: {0}, message: {1}.", e.FailureReason, e.ErrorMessage), "AUTHORIZATION");
        var handler = this.RegistrationFailed;
        if (handler != null)
        {
            handler(e);
        }
    }
}
