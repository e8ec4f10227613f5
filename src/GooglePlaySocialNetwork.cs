using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Dranera.Unity;
using Dranera.Unity.Tools;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Implements Android Google Play Games.
/// </summary>
public sealed class GooglePlaySocialNetwork : ISocialNetwork
{
    /// <summary>
    /// Seconds to wait for an id token before reporting a timeout.
    /// </summary>
    private const int TOKEN_FETCHING_DELAY = 10;

    /// <summary>
    /// Concrete behaviour hosting waits on the hidden context object.
    /// </summary>
    private sealed class ContextHolder : MonoBehaviour
    {
    }

    /// <summary>
    /// Game object required for waiting to token fetching etc.
    /// </summary>
    private MonoBehaviour contextBehaviour;

    /// <summary>
    /// Whether player can be authorized through GooglePlay
    /// </summary>
    private bool isGooglePlayAvailableForAndroid;

    /// <summary>
    /// access token for the user
    /// </summary>
    private OAuthSocialNetworkAccessData accessToken;

    /// <summary>
    /// Is login started but token was due to previous login session
    /// </summary>
    private bool isWaitingForTokenWhileInit;

    #region Events

    /// <summary>
    /// Occurs when login is succeed.
    /// </summary>
    public event Action<SocialNetworkAccessData> LoginSucceed;

    /// <summary>
    /// Occurs when friends list is received.
    /// </summary>
    public event Action<SocialNetworkFriendsReceivedEventArgs> FriendsReceived;

    /// <summary>
    /// Occurs when group membership data is retrieved.
    /// </summary>
    public event Action<GroupMembershipCheckedEventArgs> GroupMembershipChecked;

    /// <summary>
    /// Occurs when player is joined to the group.
    /// </summary>
    public event Action<string> GroupJoined;

    /// <summary>
    /// Occurs when error is occurred.
    /// </summary>
    public event Action<SocialNetworkErrorEventArgs> ErrorOccurred;

    #endregion

    /// <summary>
    /// Gets the current player.
    /// </summary>
    public SocialNetworkUser Player { get; private set; }

    /// <summary>
    /// Gets a value indicating whether player logged in social network account.
    /// </summary>
    public bool IsLoggedIn
    {
        get
        {
            // Player is set in the editor at startup, but authentication is still required for
            // this to be true.
            return isGooglePlayAvailableForAndroid && IsPlayerLoggedInOnDevice && Player != null;
        }
    }

    /// <summary>
    /// Gets a value indicating whether Google Play Games is installed.
    /// </summary>
    /// <remarks>
    /// A system API does not permit querying whether the Google+ app is installed.
    /// </remarks>
    public bool IsAppInstalled
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets the type of the friend invite.
    /// </summary>
    /// <value>Available type of the friend invite.</value>
    public FriendInviteType FriendInviteType
    {
        get
        {
            return FriendInviteType.NotAvailable;
        }
    }

    /// <summary>
    /// is player logged in on device
    /// </summary>
    private bool IsPlayerLoggedInOnDevice
    {
        get { return PlayGamesPlatform.Instance.IsAuthenticated(); }
    }

    /// <summary>
    /// Game object to wait token fetching etc
    /// </summary>
    private MonoBehaviour ContextBehaviour
    {
        get
        {
            // A persistent hidden object is created once to host waits, since this class is not a
            // MonoBehaviour.
            if (contextBehaviour == null)
            {
                GameObject contextObject = new GameObject("GooglePlayContext");
                GameObject.DontDestroyOnLoad(contextObject);
                contextBehaviour = contextObject.AddComponent<ContextHolder>();
            }

            return contextBehaviour;
        }
    }

    #region LogIn

    /// <summary>
    /// Login in GooglePlay account.
    /// </summary>
    /// <remarks>
    /// Join actions chain - Permission request follows authorisation process.
    /// </remarks>
    public void LogIn()
    {
        if (IsLoggedIn)
        {
            // The device session may be restored before its token arrives; the flag makes
            // StoreIdToken raise success once the token is stored.
            if (accessToken != null)
            {
                OnLoginSucceed(accessToken);
            }
            else
            {
                isWaitingForTokenWhileInit = true;
            }
        }
        else
        {
            // The account permission is requested first; the login step runs after it and checks
            // whether permission was granted.
            ExecutingAction[] sequence =
            {
                new PermissionGrantAction(PermissionGranter.AndroidPermission.GET_ACCOUNTS, false),
                new FunctionalityAction(LoginAfterPermissionGrant)
            };

            LinearMultyAction loginAction = new LinearMultyAction(sequence);
            loginAction.Execute();
        }
    }
    #endregion

    #region LogOut

    /// <summary>
    /// Logouts current player.
    /// </summary>
    /// <remarks>
    /// Clears user's account and cache.
    /// </remarks>
    public void LogOut()
    {
        PlayGamesPlatform.Instance.SignOut();
        ClearCache();
    }
    #endregion

    #region Friends

    /// <summary>
    /// Sends invite to user to join the app using given message.
    /// Currently not util as G+ APIs deprecated on friends get/invite. 
    /// </summary>
    /// <param name="userId">The user id of person you need to invite.</param>
    /// <param name="message">The message to send to user.</param>
    /// <remarks>Makes any operation only if player has been logged in.</remarks>
    public void Invite(string userId, string message)
    {
        throw new InvalidOperationException("Invites are not supported by Google Play Games Services");
    }

    /// <summary>
    /// Shows native popup with list of friends to invite them to Pocket Troopers
    /// </summary>
    /// <param name="title">Title of native popup.</param>
    /// <param name="message">Invite message.</param>
    public void ShowNativeInvitePopup(string title, string message)
    {
        throw new InvalidOperationException("Invites are not supported by Google Play Games Services");
    }

    /// <summary>
    /// Notification is unnecessary to use at the moment.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <param name="message">The message.</param>
    public void NotifyUserAboutHelp(string userId, string message)
    {
    }

    /// <summary>
    /// Requests friends list of currently logged in player.
    /// </summary>
    /// <remarks>
    /// Results are placed in <see cref="FriendsReceived"/> event.
    /// Currently not util as G+ APIs deprecated on friends get/invite. 
    /// </remarks>
    public void RequestFriendsInApp()
    {
        // Answers through FriendsLoadedCallback, which always reports the friends as in-app.
        PlayGamesPlatform.Instance.LoadFriends(PlayGamesPlatform.Instance.localUser, FriendsLoadedCallback);
    }

    /// <summary>
    /// Requests friends list of currently logged in player not in InApp.
    /// </summary>
    /// <remarks>
    /// Currently not util as G+ APIs deprecated on friends get/invite. 
    /// </remarks>
    public void RequestFriendsNotInApp()
    {
        // Always answers synchronously with an empty list.
        OnFriendsReceived(new SocialNetworkFriendsReceivedEventArgs(new List<SocialNetworkUser>(), false));
    }
    #endregion

    #region Groups

    /// <summary>
    /// Checks the group membership.
    /// Not supported
    /// </summary>
    /// <param name="groupId">The group id.</param>
    /// <remarks>
    /// Result of the operation is placed in <see cref="GroupMembershipChecked"/> event.
    /// Currently not util as G+ API is deprecated on ownGames group. 
    /// </remarks>
    public void CheckGroupMembership(string groupId)
    {
        // Group calls throw, unlike Facebook, which answers them.
        throw new InvalidOperationException("Groups are not supported by Google Play Games Services");
    }

    /// <summary>
    /// Joins to the specified group.
    /// Not supported.
    /// </summary>
    /// <param name="groupId">The group id.</param>
    /// <remarks>
    /// Result of the operation is placed in <see cref="GroupJoined"/> event.
    /// Currently not util as G+ API is deprecated on ownGames group. 
    /// </remarks>
    public void JoinGroup(string groupId)
    {
        throw new InvalidOperationException("Groups are not supported by Google Play Games Services");
    }
    #endregion

    /// <summary>
    /// Starts the initialization.
    /// </summary>
    public void StartInitialization()
    {
        GameConfigProvider gameConfigProvider = new GameConfigProvider();
        string countryCode = DeviceLocationWrapper.GetDeviceLocaleCountryCode();
        string operatingSystem = SystemInfo.operatingSystem;
        isGooglePlayAvailableForAndroid = gameConfigProvider.IsSocialNetworkAvailable(SocialNetworkName.GooglePlay, countryCode, operatingSystem);
        if (isGooglePlayAvailableForAndroid)
        {
            if (Application.isEditor && Application.isPlaying)
            {
                // The editor gets a placeholder player so code that reads Player has something to
                // use.
                Player = new SocialNetworkUser("editorUserId");
            }

            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                SessionWokeUp(true);
            }
        }
    }

    /// <summary>
    /// Authorization process complete callback.
    /// Used only during login process.
    /// </summary>
    /// <param name="isAuthentificated">Code of authorization result (determined in SDK).</param>
    private void AuthorizationCompleted(bool isAuthentificated)
    {
        if (isAuthentificated)
        {
            // The token request starts before Player is set; the callback runs later, so Player is
            // in place when success is raised.
            GetIdToken(LoginSucceeded);
            PlayGamesLocalUser user = (PlayGamesLocalUser)PlayGamesPlatform.Instance.localUser;
            Player = new SocialNetworkUser(user.id) { FirstName = user.userName, AvatarURL = user.AvatarURL };
        }
        else
        {
            OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.AccessTokenReceiveFailed, "Authentication Failed"));
        }
    }

    /// <summary>
    /// Login callback/continue.
    /// Used only during login process.
    /// </summary>
    /// <param name="idToken">Identification token obtained from callback of id token request.</param>
    private void LoginSucceeded(string idToken)
    {
        StoreIdToken(idToken);
        OnLoginSucceed(accessToken);
    }

    /// <summary>
    /// Performs connection to SDK on cases when it is determined that player is authentificated.
    /// </summary>
    /// <param name="isAuthentificated">Player is logged in on device</param>
    private void SessionWokeUp(bool isAuthentificated)
    {
        if (isAuthentificated)
        {
            // A restored session stores the token without raising success unless LogIn is already
            // waiting for it.
            GetIdToken(StoreIdToken);
            PlayGamesLocalUser user = (PlayGamesLocalUser)PlayGamesPlatform.Instance.localUser;
            Player = new SocialNetworkUser(user.id) { FirstName = user.userName, AvatarURL = user.AvatarURL };
        }
    }

    /// <summary>
    /// Stores the identifier token.
    /// </summary>
    /// <param name="idToken">The identifier token.</param>
    private void StoreIdToken(string idToken)
    {
        string playerId = PlayGamesPlatform.Instance.GetUserId();
        accessToken = new OAuthSocialNetworkAccessData(idToken, playerId);

        // Success is raised only once, for the LogIn call that was waiting.
        if (isWaitingForTokenWhileInit)
        {
            isWaitingForTokenWhileInit = false;
            OnLoginSucceed(accessToken);
        }
    }

    /// <summary>
    /// Clears the cache.
    /// </summary>
    private void ClearCache()
    {
        Player = null;
        accessToken = null;
    }

    /// <summary>
    /// Friends loading callback.
    /// </summary>
    /// <param name="loaded">If operation was successfully completed.</param>
    private void FriendsLoadedCallback(bool loaded)
    {
        if (loaded)
        {
            // The cast assumes the plugin returns PlayGamesUserProfile objects; profiles have no
            // last name, so it is set empty.
            PlayGamesUserProfile[] gamesFriends = (PlayGamesUserProfile[])PlayGamesPlatform.Instance.GetFriends();
            List<SocialNetworkUser> friends = new List<SocialNetworkUser>(gamesFriends.Length);
            foreach (PlayGamesUserProfile gamesFriend in gamesFriends)
            {
                friends.Add(new SocialNetworkUser(gamesFriend.id, gamesFriend.userName, string.Empty, gamesFriend.AvatarURL));
            }

            SocialNetworkFriendsReceivedEventArgs e = new SocialNetworkFriendsReceivedEventArgs(friends, true);
            OnFriendsReceived(e);
        }
        else
        {
            OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.CantReceiveFriendsList, "Can't receive friends"));
        }
    }

    /// <summary>
    /// Requests obtaining of id_token.
    /// </summary>
    /// <param name="idTokenCallback">Callback with recieved id_token.</param>
    private void GetIdToken(Action<string> idTokenCallback)
    {
        // The flag is shared between the callback and the timeout step; if it is still set after
        // the delay, a timeout error is raised.
        bool tokenFetching = false;
        ExecutingAction[] sequence = new ExecutingAction[]
            {
                new FunctionalityAction(() =>
                {
                    tokenFetching = true;
                    PlayGamesPlatform.Instance.GetIdToken(token =>
                    {
                        tokenFetching = false;
                        // A token that arrives after the timeout still reaches the callback, so an
                        // error and a success can both be raised.
                        idTokenCallback(token);
                    });
                }),
                new WaitForSecondsAction(ContextBehaviour, TOKEN_FETCHING_DELAY), 
                new FunctionalityAction(() =>
                {
                    if (tokenFetching)
                    {
                        OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.AccessTokenReceiveFailed, "Get token timout"));
                    }
                })
            };

        LinearMultyAction.ExecuteSequence(sequence);
    }

    /// <summary>
    /// Startes login process after permission granting request.
    /// </summary>
    private void LoginAfterPermissionGrant()
    {
        if (PermissionGranter.IsPermitted(PermissionGranter.AndroidPermission.GET_ACCOUNTS))
        {
            // The second argument asks for an interactive sign-in, as opposed to a silent one.
            PlayGamesPlatform.Instance.Authenticate(AuthorizationCompleted, false);
        }
        else
        {
            OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.AccessTokenReceiveFailed, "GET_ACCOUNTS permission denied."));
        }
    }

    /// <summary>
    /// Called when login succeed.
    /// </summary>
    /// <param name="data">The login data.</param>
    private void OnLoginSucceed(SocialNetworkAccessData data)
    {
        if (LoginSucceed != null)
        {
            LoginSucceed(data);
        }
    }

    /// <summary>
    /// Called when friends received.
    /// </summary>
    /// <param name="e">The event args.</param>
    private void OnFriendsReceived(SocialNetworkFriendsReceivedEventArgs e)
    {
        if (FriendsReceived != null)
        {
            FriendsReceived(e);
        }
    }

    /// <summary>
    /// Called when error occurred.
    /// </summary>
    /// <param name="e">The event args.</param>
    private void OnErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        if (ErrorOccurred != null)
        {
            ErrorOccurred(e);
        }
    }
}
