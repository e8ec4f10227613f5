using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using FyberPlugin.LitJson;
using Dranera.Unity.Tools;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Represents facebook social network.
/// </summary>
public sealed class FacebookSocialNetwork : PersistentGenericSingleton<FacebookSocialNetwork>, ISocialNetwork
{
    /// <summary>
    /// Defines minimum parameters required to login to Facebook account.
    /// </summary>
    private readonly string permisions = "user_friends";

    private OAuthSocialNetworkAccessData accessToken;

    private bool isAuthorizationInProgress;

    private bool isNetworkAvailableInCurrentCountry;

    private bool isEditorAuthorizationStarted;

    #region  Events

    /// <summary>
    /// Occurs when error is occurred.
    /// </summary>
    public event Action<SocialNetworkErrorEventArgs> ErrorOccurred;

    /// <summary>
    /// Occurs when friends list is received.
    /// </summary>
    public event Action<SocialNetworkFriendsReceivedEventArgs> FriendsReceived;

    /// <summary>
    /// Raises when user joined specified group.
    /// </summary>
    public event Action<string> GroupJoined;

    /// <summary>
    /// Raises when group membership is checked.
    /// </summary>
    public event Action<GroupMembershipCheckedEventArgs> GroupMembershipChecked;

    /// <summary>
    /// Raises when user log in succeed.
    /// </summary>
    public event Action<SocialNetworkAccessData> LoginSucceed;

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
            // Logged in only when the network is allowed here, the SDK has a session, and
            // WakeUpSession has filled both the token and the player.
            return isNetworkAvailableInCurrentCountry && FB.IsLoggedIn && accessToken != null && Player != null;
        }
    }

    /// <summary>
    /// Gets a value indicating whether Facebook Application is installed.
    /// </summary>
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
    /// <value>Type of available friend to invite.</value>
    public FriendInviteType FriendInviteType
    {
        get
        {
            return FriendInviteType.Native;
        }
    }

    /// <summary>
    /// Checks group membership.
    /// </summary>
    /// <param name="groupId">The group id.</param>
    /// <remarks>
    /// Result of the operation is placed in <see cref="GroupMembershipChecked"/> event.
    /// </remarks>
    public void CheckGroupMembership(string groupId)
    {
        // Membership cannot be queried here, so the answer is always "not a member", raised
        // synchronously.
        OnGroupMembershipChecked(new GroupMembershipCheckedEventArgs(groupId, isMember: false));
    }

    /// <summary>
    /// Sends invite to user to join the app using given message.
    /// </summary>
    /// <param name="userId">The user id of person you need to invite.</param>
    /// <param name="message">The message to send to user.</param>
    /// <remarks>Makes any operation only if player has been logged in.</remarks>
    public void Invite(string userId, string message)
    {
        throw new NotImplementedException("Can't send invite to certain user.");
    }

    /// <summary>
    /// Joins the group.
    /// </summary>
    /// <param name="groupId">The group id.</param>
    /// <remarks>
    /// Result of the operation is placed in <see cref="GroupJoined"/> event.
    /// </remarks>
    public void JoinGroup(string groupId)
    {
        // Joining only opens the group page in a browser; GroupJoined fires at once whether or not
        // the player actually joins.
        Application.OpenURL("http://www.facebook.com/" + groupId);
        OnGroupJoined(groupId);
    }

    /// <summary>
    /// Starts the initialization.
    /// </summary>
    public void StartInitialization()
    {
        GameConfigProvider gameConfigProvider = new GameConfigProvider();
        string countryCode = DeviceLocationWrapper.GetDeviceLocaleCountryCode();
        string operatingSystem = SystemInfo.operatingSystem;
        isNetworkAvailableInCurrentCountry = gameConfigProvider.IsSocialNetworkAvailable(SocialNetworkName.Facebook, countryCode, operatingSystem);
        // A session already held by the SDK is restored and friends are fetched straight away,
        // without a login call.
        if (isNetworkAvailableInCurrentCountry && FB.IsLoggedIn)
        {
            WakeUpSession();
            RequestFriendsInApp();
        }
    }

    /// <summary>
    /// Login in Facebook account. Fires correspondent events depending on result.
    /// User may need to enter login data to Facebook account.
    /// </summary>
    public void LogIn()
    {
        if (IsLoggedIn)
        {
            // An existing session reports success again with the same token instead of starting a
            // new authorization.
            OnLoginSucceed(this.accessToken);
            return;
        }

        if (Application.isEditor)
        {
            // In the editor no authorization is started, so neither success nor error follows this
            // call.
            isEditorAuthorizationStarted = true;
            return;
        }

        StartAuthorization();
    }

    /// <summary>
    /// Logouts current player.
    /// </summary>
    /// <remarks>
    /// Clears user's account and cache.
    /// </remarks>
    public void LogOut()
    {
        FB.LogOut();
        ClearCache();
        // The flag is reset so a later focus change does not raise a token error for a login that
        // was abandoned.
        isAuthorizationInProgress = false;
    }

    /// <summary>
    /// Notifies the user about help by sending native notification.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <param name="message">The message.</param>
    public void NotifyUserAboutHelp(string userId, string message)
    {
        if (!Application.isEditor)
        {
            // App requests are skipped in the editor.
            FB.AppRequest(message: message, to: new string[] { userId });
        }
    }

    private const int FRIENDS_IN_APP_REQUEST_LIMIT = 100;

    /// <summary>
    /// Requests friends list of currently logged in player in Pocket Troopers.
    /// </summary>
    /// <remarks>
    /// Working only if player has been logged in.
    /// </remarks>
    public void RequestFriendsInApp()
    {
        // At most 100 friends are requested in one call; a response with more is not paged.
        string friendsListRequest = string.Format("/me?fields=friends.limit({0}).fields(first_name,last_name,picture.fields(url))", FRIENDS_IN_APP_REQUEST_LIMIT);
        FB.API(EscapeUrl(friendsListRequest), HttpMethod.GET, GetFriendsInAppCallback);
    }

    /// <summary>
    /// Requests friends list of currently logged in player not in Pocket Troopers.
    /// Facebook doesn't provide such information
    /// </summary>
    /// <remarks>
    /// Working only if player has been logged in. Facebook doesn't provide such information
    /// </remarks>
    public void RequestFriendsNotInApp()
    {
        // Always answers synchronously with an empty not-in-app list.
        OnFriendsReceived(new SocialNetworkFriendsReceivedEventArgs(new List<SocialNetworkUser>(), false));
    }
    
    /// <summary>
    /// Shows native popup with list of friends to invite them to Pocket Troopers
    /// </summary>
    /// <param name="title">Title of native popup.</param>
    /// <param name="message">Invite message.</param>
    public void ShowNativeInvitePopup(string title, string message)
    {
        // The filter limits the dialog to friends who do not yet use the app.
        List<object> filters = new List<object>() { "app_non_users" };

        FB.AppRequest(message, null, filters, null, null, string.Empty, title, InviteFriendsCallback);
    }

    /// <summary>
    /// Starts the authorization.
    /// </summary>
    private void StartAuthorization()
    {
        // The flag is set before the SDK call so that a focus return during the native login
        // dialog can be recognized.
        isAuthorizationInProgress = true;
        FB.LogInWithReadPermissions(new string[] { permisions }, LoginCallback);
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
    /// Gets the friends in application callback.
    /// </summary>
    /// <param name="result">The result.</param>
    private void GetFriendsInAppCallback(IResult result)
    {
        if (result.Error == null)
        {
            List<SocialNetworkUser> friends = new List<SocialNetworkUser>();
            JsonData wrappedFriendsList = JsonMapper.ToObject(result.RawResult);
            // Keys are scanned so that a response without a "friends" field yields an empty list
            // rather than an exception.
            foreach (string key in wrappedFriendsList.Keys)
            {
                if (key == "friends")
                {
                    JsonData friendsContainer = wrappedFriendsList["friends"];
                    JsonData friendsList = friendsContainer["data"];
                    for (int i = 0; i < friendsList.Count; i++)
                    {
                        JsonData friendInfo = friendsList[i];
                        JsonData friendAvatarInfo = friendInfo["picture"];
                        // Every friend must have picture.data.url, first_name, last_name and id;
                        // if one is missing, indexing throws and no event is raised.
                        string friendAvatarUrl = friendAvatarInfo["data"]["url"].ToString();
                        string friendFirstName = friendInfo["first_name"].ToString();
                        string friendLastName = friendInfo["last_name"].ToString();
                        string friendId = friendInfo["id"].ToString();
                        SocialNetworkUser frind = new SocialNetworkUser(friendId, friendFirstName, friendLastName, friendAvatarUrl);
                        friends.Add(frind);
                    }
                }
            }

            OnFriendsReceived(new SocialNetworkFriendsReceivedEventArgs(friends, true));
        }
        else
        {
            OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.CantReceiveFriendsList, result.Error));
        }
    }

    /// <summary>
    /// Gets the player profile.
    /// </summary>
    private void GetPlayerProfile()
    {
        string error = "/me?fields=first_name,last_name,picture.fields(url),id";
        FB.API(EscapeUrl(error), HttpMethod.GET, GetPlayerProfileCallback);
    }

    /// <summary>
    /// Gets the current player profile.
    /// </summary>
    /// <param name="result">The result.</param>
    private void GetPlayerProfileCallback(IGraphResult result)
    {
        // Player is assumed to have been created by WakeUpSession before this callback runs.
        if (result != null && result.Error == null)
        {
            JsonData jsonResult = JsonMapper.ToObject(result.RawResult);
            JsonData avatarInfo = jsonResult["picture"];
            Player.AvatarURL = avatarInfo["data"]["url"].ToString();
            Player.FirstName = jsonResult["first_name"].ToString();
            Player.LastName = jsonResult["last_name"].ToString();
        }
        else
        {
            // If result is null this line throws, since result.Error is read here.
            OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.CantReceiveUsers, result.Error));
        }
    }

    /// <summary>
    /// Invites the friends callback.
    /// </summary>
    /// <param name="result">The result.</param>
    private void InviteFriendsCallback(IAppRequestResult result)
    {
        if (result.Error != null)
        {
            OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.CantSendAppRequest, result.Error));
        }
        else
        {
            try
            {
                var request = JsonMapper.ToObject(result.RawResult);
                JsonData receives = request["to"];
                // Analytics record only requests actually sent to at least one friend.
                if (receives.Count > 0)
                {
                    AnalyticLogger.LogFacebookFriendsInvite(receives.Count);
                }
            }
            catch (Exception)
            {
                // A failure to parse the response is reported as a send error, although
                // result.Error is null at this point.
                OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.CantSendAppRequest, result.Error));
            }
        }
    }

    /// <summary>
    /// Logins the callback.
    /// </summary>
    /// <param name="result">The result.</param>
    private void LoginCallback(ILoginResult result)
    {
        // The flag is cleared first so the focus check does not also report a failure for a login
        // that already finished.
        isAuthorizationInProgress = false;
        if (result.Error == null && FB.IsLoggedIn)
        {
            // WakeUpSession builds the token before it is passed to subscribers; the player's name
            // and avatar load later.
            WakeUpSession();
            OnLoginSucceed(accessToken);
        }
        else
        {
            OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.AccessTokenReceiveFailed, result.Error));
        }
    }

    private void OnErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        if (ErrorOccurred != null)
        {
            ErrorOccurred(e);
        }
    }

    private void OnFriendsReceived(SocialNetworkFriendsReceivedEventArgs e)
    {
        if (FriendsReceived != null)
        {
            FriendsReceived(e);
        }
    }

    private void OnGroupJoined(string groupId)
    {
        if (GroupJoined != null)
        {
            GroupJoined(groupId);
        }
    }

    private void OnGroupMembershipChecked(GroupMembershipCheckedEventArgs e)
    {
        if (GroupMembershipChecked != null)
        {
            GroupMembershipChecked(e);
        }
    }

    private void OnLoginSucceed(OAuthSocialNetworkAccessData token)
    {
        if (LoginSucceed != null)
        {
            LoginSucceed(token);
        }
    }

    private string EscapeUrl(string url)
    {
        return Uri.EscapeUriString(url);
    }

    private void WakeUpSession()
    {
        // Requires an active SDK session; callers check FB.IsLoggedIn first.
        accessToken = new OAuthSocialNetworkAccessData(AccessToken.CurrentAccessToken.TokenString, AccessToken.CurrentAccessToken.UserId);
        Player = new SocialNetworkUser(AccessToken.CurrentAccessToken.UserId);
        GetPlayerProfile();
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus && isAuthorizationInProgress)
        {
            // When the app regains focus mid-authorization, the result is awaited for 10 seconds
            // before reporting failure.
            StartCoroutine(RevertApplicationStateFromBackground());
        }
    }

    private IEnumerator RevertApplicationStateFromBackground()
    {
        yield return new WaitForSeconds(10);
        // The flag is not checked here, so a login that succeeded within the wait raises no error,
        // but an early cancel may report twice.
        if (!IsLoggedIn)
        {
            OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.AccessTokenReceiveFailed, "Failed To Receive Token"));
        }
    }
}
