using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Signs the player in to one social network and ties it to the game account: Connect links the
/// network account to the signed-in player (or switches to the network's player when the device
/// is not signed in yet), Login signs in with the network account, Logout leaves the network.
/// When the network account already belongs to another army the player chooses between switching
/// to it (or skipping) and relinking it to the current army.
/// </summary>
public sealed class SocialNetworkAuthorizationController
{
    private readonly string networkName;

    private readonly SocialNetworkManager socialNetworkManager;

    private readonly IAuthorizationComponent authorizationComponent;

    private readonly AuthorizationController authorizationController;

    private SocialNetworkAccessData accessData;

    private PendingAction pendingAction;

    /// <summary>
    /// Initializes a new instance of the <see cref="SocialNetworkAuthorizationController"/> class.
    /// </summary>
    /// <param name="networkName">The network name, for the log.</param>
    /// <param name="socialNetworkManager">The manager of the network.</param>
    /// <param name="authorizationComponent">The component building the network's requests.</param>
    /// <param name="authorizationController">The controller that signs the player in.</param>
    public SocialNetworkAuthorizationController(
        string networkName,
        SocialNetworkManager socialNetworkManager,
        IAuthorizationComponent authorizationComponent,
        AuthorizationController authorizationController)
    {
        AssertUtils.NotNull(socialNetworkManager, "socialNetworkManager");
        AssertUtils.NotNull(authorizationComponent, "authorizationComponent");
        this.networkName = networkName;
        this.socialNetworkManager = socialNetworkManager;
        this.authorizationComponent = authorizationComponent;
        this.authorizationController = authorizationController;

        this.socialNetworkManager.LoginSucceed += this.SocialNetworkManager_LoginSucceed;
        this.socialNetworkManager.FriendsReceived += this.SocialNetworkManager_FriendsReceived;
        this.socialNetworkManager.ErrorOccurred += this.SocialNetworkManager_ErrorOccurred;
    }

    private enum PendingAction
    {
        None,
        Connect,
        Login
    }

    /// <summary>
    /// Occurs when the network account is connected to the player's army.
    /// </summary>
    public event Action<SocialNetworkConnectEventArgs> ConnectSuccessful;

    /// <summary>
    /// Occurs when the network account could not be connected.
    /// </summary>
    public event Action ConnectFailed;

    /// <summary>
    /// Occurs when the network account is relinked to the player's army.
    /// </summary>
    public event Action<SocialNetworkConnectEventArgs> RelinkSuccessful;

    /// <summary>
    /// Occurs when the network account could not be relinked.
    /// </summary>
    public event Action RelinkFailed;

    /// <summary>
    /// Occurs when the player logged out of the network.
    /// </summary>
    public event Action<EventArgs> LoggedOut;

    /// <summary>
    /// Occurs when the network reports an error.
    /// </summary>
    public event Action<SocialNetworkErrorEventArgs> ErrorOccurred;

    /// <summary>
    /// Gets a value indicating whether the player is signed in to the network on this device, so
    /// that the game can sign in with the network account.
    /// </summary>
    public bool CanLogin
    {
        get { return this.socialNetworkManager.IsLoggedIn; }
    }

    /// <summary>
    /// Connects the network account to the player's army, signing in to the network first when
    /// needed.
    /// </summary>
    public void Connect()
    {
        this.Start(PendingAction.Connect);
    }

    /// <summary>
    /// Signs the player in to the game with the network account, signing in to the network first
    /// when needed.
    /// </summary>
    public void Login()
    {
        this.Start(PendingAction.Login);
    }

    /// <summary>
    /// Logs out of the network and raises <see cref="LoggedOut"/>.
    /// </summary>
    public void Logout()
    {
        this.LogoutFromNetwork();
        this.OnLoggedOut();
    }

    /// <summary>
    /// Logs out of the network after an error; the error has been reported already, so no event
    /// is raised.
    /// </summary>
    public void LogoutWithError()
    {
        this.LogoutFromNetwork();
    }

    private void Start(PendingAction action)
    {
        this.pendingAction = action;
        if (this.CanLogin && this.accessData != null)
        {
            this.ContinuePendingAction();
        }
        else
        {
            Logger.Log(string.Format("Log in to {0}.", this.networkName), "SOCIAL");
            this.socialNetworkManager.LogIn();
        }
    }

    private void ContinuePendingAction()
    {
        var action = this.pendingAction;
        this.pendingAction = PendingAction.None;

        // Connecting needs a signed-in player; before that the network account can only sign in.
        if (action == PendingAction.Connect && !string.IsNullOrEmpty(AuthorizationContext.AuthToken))
        {
            this.SendConnect();
        }
        else if (action != PendingAction.None)
        {
            this.SendLogin();
        }
    }

    private void SendConnect()
    {
        Logger.Log(string.Format("Connect {0} account {1}.", this.networkName, this.accessData.UserId), "SOCIAL");
        var operation = (ConnectSocialNetworkOperation)this.authorizationComponent.ConnectToSocialNetwork(this.CreateConnectData());
        operation.Succeeded += this.ConnectOperation_Succeeded;
        operation.Failed += this.ConnectOperation_Failed;
        operation.Send();
    }

    private void SendRelink()
    {
        Logger.Log(string.Format("Relink {0} account {1}.", this.networkName, this.accessData.UserId), "SOCIAL");
        var operation = (RelinkSocialNetworkOperation)this.authorizationComponent.RelinkSocialNetworkAccount(this.CreateConnectData());
        operation.Succeeded += this.RelinkOperation_Succeeded;
        operation.Failed += this.RelinkOperation_Failed;
        operation.Send();
    }

    private void SendLogin()
    {
        Logger.Log(string.Format("Login with {0} account {1}.", this.networkName, this.accessData.UserId), "SOCIAL");
        this.authorizationController.Login(this.authorizationComponent, this.CreateLoginData());
    }

    private SocialConnectData CreateConnectData()
    {
        return new SocialConnectData(this.accessData, this.GetFriendsIds());
    }

    /// <summary>
    /// The login data kind follows the access data kind: a token for OAuth networks, the signature
    /// for Game Center.
    /// </summary>
    private SocialNetworkLoginData CreateLoginData()
    {
        SocialNetworkLoginData loginData;
        var oauthAccessData = this.accessData as OAuthSocialNetworkAccessData;
        var gameCenterAccessData = this.accessData as GameCenterAccessData;
        if (oauthAccessData != null)
        {
            loginData = new OAuthLoginData { AccessToken = oauthAccessData.AccessToken };
        }
        else if (gameCenterAccessData != null)
        {
            loginData = new GameCenterLoginData
            {
                GameCenterSignature = gameCenterAccessData.GameCenterSignature,
                PublicKeyUrl = gameCenterAccessData.PublicKeyUrl,
                Salt = gameCenterAccessData.Salt,
                SignatureTimestamp = gameCenterAccessData.SignatureTimestamp
            };
        }
        else
        {
            throw new NotSupportedException(string.Format("Access data {0} is not supported.", this.accessData.GetType()));
        }

        loginData.SocialNetworkId = this.accessData.UserId;
        loginData.Friends = this.GetFriendsIds();
        return loginData;
    }

    private List<string> GetFriendsIds()
    {
        return this.socialNetworkManager.GetFriendsInApp().Select(friend => friend.Id).ToList();
    }

    private void LogoutFromNetwork()
    {
        this.pendingAction = PendingAction.None;
        this.accessData = null;
        this.socialNetworkManager.LogOut();
    }

    /// <summary>
    /// Lets the player choose what to do with a network account that belongs to another army.
    /// </summary>
    private void AskSwitchOrRelink(AuthorizationResponseErrorEventArgs e)
    {
        var isSwitch = e.FailureReason == AuthorizationFailureReason.SocialAccountSwitchOrRelink;
        var title = Loc.GetTranslation("Social", "AuthTitle");
        var message = isSwitch
            ? string.Format(Loc.GetTranslation("Social", "SwitchOrRelinkMessage"), e.SocialAccountArmyName, e.DeviceArmyName)
            : string.Format(Loc.GetTranslation("Social", "SkipOrRelinkMessage"), e.DeviceArmyName);

        var firstOption = isSwitch
            ? new PopupOptionInfo(Loc.GetTranslation("Social", "SwitchButton"), Color.green, this.SwitchAccount)
            : new PopupOptionInfo(Loc.GetTranslation("Social", "SkipButton"), Color.green, this.SkipConnect);
        var relinkOption = new PopupOptionInfo(Loc.GetTranslation("Social", "RelinkButton"), Color.yellow, this.SendRelink);
        PopupManager.ShowOptions(title, message, firstOption, relinkOption, this.SkipConnect);
    }

    /// <summary>
    /// Signs in with the network account, which brings its army to this device.
    /// </summary>
    private void SwitchAccount()
    {
        this.SendLogin();
    }

    private void SkipConnect()
    {
        this.LogoutFromNetwork();
        this.OnConnectFailed();
    }

    #region Event handlers

    /// <summary>
    /// The connect and the login tell the server the player's friends who play the game, so they
    /// are loaded first; the pending action goes on when they arrive. A cached list arrives at
    /// once, possibly before another subscriber of the same manager has its access data.
    /// </summary>
    private void SocialNetworkManager_LoginSucceed(SocialNetworkAccessData data)
    {
        this.accessData = data;
        this.socialNetworkManager.RequestFriendsInApp();
    }

    private void SocialNetworkManager_FriendsReceived(SocialNetworkFriendsReceivedEventArgs e)
    {
        if (e.ArePlayersInApp && this.accessData != null)
        {
            this.ContinuePendingAction();
        }
    }

    private void SocialNetworkManager_ErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        if (this.pendingAction != PendingAction.None)
        {
            this.pendingAction = PendingAction.None;
            this.authorizationController.OnSocialNetworkErrorOccurred(e);
        }

        this.OnErrorOccurred(e);
    }

    private void ConnectOperation_Succeeded(SocialNetworkConnectEventArgs e)
    {
        var handler = this.ConnectSuccessful;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void ConnectOperation_Failed(AuthorizationResponseErrorEventArgs e)
    {
        Logger.LogWarning(string.Format("Can't connect {0}. Reason: {1}, message: {2}.", this.networkName, e.FailureReason, e.ErrorMessage), "SOCIAL");
        switch (e.FailureReason)
        {
            case AuthorizationFailureReason.SocialAccountSwitchOrRelink:
            case AuthorizationFailureReason.SocialAccountSkipOrRelink:
                this.AskSwitchOrRelink(e);
                break;
            default:
                this.LogoutFromNetwork();
                this.OnConnectFailed();
                break;
        }
    }

    private void RelinkOperation_Succeeded(SocialNetworkConnectEventArgs e)
    {
        var handler = this.RelinkSuccessful;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void RelinkOperation_Failed(AuthorizationResponseErrorEventArgs e)
    {
        Logger.LogWarning(string.Format("Can't relink {0}. Reason: {1}, message: {2}.", this.networkName, e.FailureReason, e.ErrorMessage), "SOCIAL");
        this.LogoutFromNetwork();
        var handler = this.RelinkFailed;
        if (handler != null)
        {
            handler();
        }
    }

    #endregion

    private void OnConnectFailed()
    {
        var handler = this.ConnectFailed;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnLoggedOut()
    {
        var handler = this.LoggedOut;
        if (handler != null)
        {
            handler(EventArgs.Empty);
        }
    }

    private void OnErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        var handler = this.ErrorOccurred;
        if (handler != null)
        {
            handler(e);
        }
    }
}
