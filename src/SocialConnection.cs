/*
 * Ties one social network's manager and authorization controller to the player's game state: it
 * builds the network's groups from configuration, tracks which ones the player has joined, and
 * exposes connection status and player ids. Connect and Disconnect go through the authorization
 * controller, whose events come back into the private handlers. A successful connect or relink
 * applies the new resources, resyncs joined groups through Update, logs analytics and then raises
 * ConnectSucceeded. Failures and errors raise ConnectFailed, and errors also hide the progress and
 * loading overlays and may force a logout with error.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using System.Linq;
using UnityEngine;
using System;
using Dranera.PocketTroopers;

public sealed class SocialConnection
{
    private readonly SocialNetworkManager socialNetworkManager;
    private readonly SocialNetworkAuthorizationController authorizationController;
    private readonly PlayerResources resources;
    private readonly ISocialConnectionConfiguration config;
    /// <summary>
    /// Built once in the constructor from config.Groups and never changed afterwards, so it fixes
    /// the set of groups this connection knows about.
    /// </summary>
    private readonly List<SocialNetworkGroup> allGroups;
    /// <summary>
    /// Holds only instances taken from allGroups, found by id, so a joined group is always the same
    /// object that AllGroups returns.
    /// </summary>
    private readonly List<SocialNetworkGroup> joinedGroups;

    public SocialConnection(
        SocialNetworkManager socialNetworkManager,
        SocialNetworkAuthorizationController authorizationController,
        ISocialConnectionComponent socialConnectionComponent,
        PlayerResources resources,
        ISocialConnectionConfiguration config)
    {
        this.socialNetworkManager = socialNetworkManager;
        this.authorizationController = authorizationController;
        this.resources = resources;
        this.config = config;

        allGroups = new List<SocialNetworkGroup>();
        foreach (SocialNetworkGroupInfo groupInfo in config.Groups)
        {
            // Each group receives this connection together with the shared manager, component and
            // resources it needs for its own operations.
            allGroups.Add(new SocialNetworkGroup(groupInfo, this, socialNetworkManager, socialConnectionComponent, resources));
        }

        joinedGroups = new List<SocialNetworkGroup>();

        authorizationController.ConnectSuccessful += AuthorizationController_ConnectSuccessful;
        authorizationController.LoggedOut += AuthorizationController_LoggedOut;
        authorizationController.ConnectFailed += AuthorizationController_ConnectFailed;
        authorizationController.ErrorOccurred += AuthorizationController_ErrorOccurred;
        authorizationController.RelinkSuccessful += AuthorizationController_RelinkSuccessful;
        authorizationController.RelinkFailed += AuthorizationController_RelinkFailed;
    }

    public event Action ConnectSucceeded;
    public event Action ConnectFailed;
    public event Action<EventArgs> DisconnectSucceeded;

    /// <summary>
    /// Set by Update: true when server data for this network was supplied, false when that data was
    /// null.
    /// </summary>
    public bool IsExists { get; private set; }

    public Money FirstConnectReward
    {
        get { return config.ConnectReward; }
    }

    public SocialNetworkUser Player
    {
        get { return socialNetworkManager.Player; }
    }

    public bool IsConnected
    {
        get { return socialNetworkManager.IsLoggedIn; }
    }

    public bool IsAvailableForInvites
    {
        // Invites need both an active login and an invite type other than NotAvailable; either one
        // alone gives false.
        get { return IsConnected && FriendInviteType != global::FriendInviteType.NotAvailable; }
    }

    public bool IsAppInstalled
    {
        get { return socialNetworkManager.IsAppInstalled; }
    }

    public string PlayerSocialId
    {
        // Returns an empty string unless both server data exists and the manager reports a login.
        // For example, a logged-in user whose last Update received null data still gets an empty
        // id.
        get { return IsExists && IsConnected ? socialNetworkManager.Player.Id : string.Empty; }
    }

    public Dranera.PocketTroopers.Common.Money JoinGroupReward
    {
        get { return config.JoinGroupReward; }
    }

    public SocialNetworkInfo SocialNetworkInfo
    {
        get { return config.SocialNetworkInfo; }
    }

    public IEnumerable<SocialNetworkGroup> AvailableGroups
    {
        // Filtered through CanJoinGroup and copied with ToList, so callers get a snapshot. It is
        // empty whenever the network is not connected.
        get { return allGroups.Where(item => CanJoinGroup(item.Info.Id)).ToList(); }
    }

    public IEnumerable<SocialNetworkGroup> AllGroups
    {
        get { return allGroups; }
    }

    public FriendInviteType FriendInviteType
    {
        get { return socialNetworkManager.FriendInviteType; }
    }

    public void Connect()
    {
        authorizationController.Connect();
    }

    public void Disconnect()
    {
        authorizationController.Logout();
    }

    public void Invite(string userId, string message)
    {
        socialNetworkManager.Invite(userId, message);
        AnalyticLogger.LogInviteFriend();
    }

    public void ShowNativeInvitePopup(string title, string message)
    {
        socialNetworkManager.ShowNativeInvitePopup(title, message);
    }

    public void NotifyUserAboutHelp(string userId, string message)
    {
        socialNetworkManager.NotifyUserAboutHelp(userId, message);
    }

    /// <summary>
    /// Replaces the joined-group state with the server's list. Ids no longer listed are removed,
    /// and listed ids that are not yet tracked are added if a matching configured group exists. For
    /// example, tracked {A,B} with data {B,C} becomes {B,C}, and {B,X} with X not configured
    /// becomes {B}. Null data only clears IsExists and leaves joinedGroups as it is.
    /// </summary>
    public void Update(SocialConnectionData socialConnectionData)
    {
        IsExists = socialConnectionData != null;

        if (socialConnectionData != null)
        {
            // Removal runs before additions so that a group dropped from the server list is not
            // kept alongside newly added ones.
            joinedGroups.RemoveAll(item => !socialConnectionData.JoinedGroups.Contains(item.Info.Id));

            foreach (string joinedGroupId in socialConnectionData.JoinedGroups)
            {
                // Skips ids that are already tracked, so repeated Update calls with the same data
                // don't duplicate entries.
                if (!joinedGroups.Exists(item => item.Info.Id == joinedGroupId))
                {
                    SocialNetworkGroup joinedGroup = allGroups.Find(item => item.Info.Id == joinedGroupId);
                    if (joinedGroup != null)
                    {
                        joinedGroups.Add(joinedGroup);
                    }
                }
            }
        }
    }

    public IEnumerable<SocialNetworkUser> GetFriendsInApp()
    {
        return socialNetworkManager.GetFriendsInApp();
    }

    public IEnumerable<SocialNetworkUser> GetFriendsNotInApp()
    {
        return socialNetworkManager.GetFriendsNotInApp();
    }
    /// <summary>
    /// Unknown ids are ignored. There is no check against joinedGroups, so calling this twice with
    /// the same id lists the group twice.
    /// </summary>
    public void AddJoinedGroup(string groupId)
    {
        SocialNetworkGroup joinedGroup = allGroups.Find(item => item.Info.Id == groupId);
        if (joinedGroup != null)
        {
            joinedGroups.Add(joinedGroup);
        }
    }

    /// <summary>
    /// A group is joinable only when all four hold: connected, configured here, not reported as a
    /// member by the network, and not already tracked as joined.
    /// </summary>
    private bool CanJoinGroup(string groupId)
    {
        return IsConnected
               && allGroups.Exists(item => item.Info.Id == groupId)
               && !socialNetworkManager.IsGroupMember(groupId)
               && !joinedGroups.Exists(item => item.Info.Id == groupId);
    }

    /// <summary>
    /// Overlays are hidden before the error type is examined, so every error type clears them,
    /// including types that match no case below.
    /// </summary>
    private void HandleSocialNetworkError(SocialNetworkErrorType errorType, string errorMessage)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        PersistentGenericSingleton<LoadingScreen>.Instance.Hide();

        switch (errorType)
        {
            // Failures to obtain the token, friends or users leave the session unusable, so these
            // types log a warning and force a logout with error.
            case SocialNetworkErrorType.AccessTokenReceiveFailed:
            case SocialNetworkErrorType.CantReceiveFriendsList:
            case SocialNetworkErrorType.CantReceiveUsers:
                Logger.LogWarning(string.Format("A social network error has occurred. ErrorType: {0}, ErrorMessage: {1}", errorType, errorMessage), "SOCIAL");
                authorizationController.LogoutWithError();
                break;
            case SocialNetworkErrorType.ApplicationError:
                Logger.LogWarning(string.Format("An application error has occurred during social network operations. ErrorMessage: {0}", errorMessage), "SOCIAL");
                authorizationController.LogoutWithError();
                break;
            // Group and app-request failures are only logged; the player stays connected.
            case SocialNetworkErrorType.CantGetInfoAboutGroupMembership:
            case SocialNetworkErrorType.CantJoinGroup:
            case SocialNetworkErrorType.CantSendAppRequest:
                Logger.LogWarning(string.Format("A social network error has occurred. ErrorType: {0}, ErrorMessage: {1}", errorType, errorMessage), "SOCIAL");
                break;
        }
    }

    /// <summary>
    /// Connect and relink successes both end here with the server's resource totals.
    /// </summary>
    private void HandleConnectionSucceded(SocialConnectionData socialConnectionData, Dranera.PocketTroopers.Common.Money money, int skillPoints)
    {
        // The difference must be read before SetResources receives the new totals. For example, a
        // server value of 150 against a local 100 gives an income of 50, which is logged. A server
        // value of 80 gives -20, which is not logged.
        int moneyIncome = money.Real - resources.Money.Real;
        resources.SetResources(money, skillPoints);

        Update(socialConnectionData);

        AnalyticLogger.LogSocialNetworkConnected(SocialNetworkInfo.Name);

        if (moneyIncome > 0)
        {
            AnalyticLogger.LogCoinsIncome(AnalyticLogger.CoinsIncomeType.SocialConnect, moneyIncome);
        }

        // Raised last so that subscribers see updated resources and joined groups.
        OnConnectSucceeded();
    }

    private void AuthorizationController_RelinkSuccessful(SocialNetworkConnectEventArgs e)
    {
        // A relink is handled exactly like a first connect, including resource application and
        // analytics.
        HandleConnectionSucceded(e.SocialConnectionData, e.Money, e.SkillPoints);
    }

    private void AuthorizationController_RelinkFailed()
    {
        OnConnectFailed();
    }

    private void AuthorizationController_ConnectSuccessful(SocialNetworkConnectEventArgs e)
    {
        HandleConnectionSucceded(e.SocialConnectionData, e.Money, e.SkillPoints);
    }

    private void AuthorizationController_LoggedOut(EventArgs e)
    {
        OnDisconnectSucceeded(e);
    }

    private void AuthorizationController_ConnectFailed()
    {
        OnConnectFailed();
    }

    private void AuthorizationController_ErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        // ConnectFailed fires before error handling, so subscribers run while overlays are still
        // visible and before any forced logout.
        OnConnectFailed();
        HandleSocialNetworkError(e.ErrorType, e.ErrorMessage);
    }

    private void OnConnectSucceeded()
    {
        // The delegate is copied to a local so that the null check and the invocation use the same
        // value even if subscribers change in between.
        var handler = ConnectSucceeded;
        if (handler != null)
            handler();
    }

    private void OnDisconnectSucceeded(EventArgs e)
    {
        var handler = DisconnectSucceeded;
        if (handler != null)
            handler(e);
    }

    private void OnConnectFailed()
    {
        var handler = ConnectFailed;
        if (handler != null)
            handler();
    }
}
