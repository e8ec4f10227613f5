using Dranera.Unity.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Represents manager of social networks.
/// </summary>
public sealed class SocialNetworkManager
{
    /// <summary>
    /// Each network gets at most one manager, created lazily on first access through its property;
    /// the fields stay null until then.
    /// </summary>
    private static SocialNetworkManager vkManager;
    private static SocialNetworkManager facebookManager;
    private static SocialNetworkManager gameCenterManager;
    private static SocialNetworkManager googlePlayManager;

    private readonly ISocialNetwork socialNetwork;

    /// <summary>
    /// Cached friend lists are reused for 30 minutes; a request made 29 minutes after the last
    /// update returns the cache, one at 30 minutes or later goes to the network.
    /// </summary>
    private readonly TimeSpan friendsRefreshInterval = TimeSpan.FromMinutes(30);

    /// <summary>
    /// Timestamp of last friends InApp info update
    /// </summary>
    private DateTime lastFriendsInAppUpdateTime = DateTime.MinValue;

    /// <summary>
    /// Timestamp of last friends NotInApp info update
    /// </summary>
    private DateTime lastFriendsNotInAppUpdateTime = DateTime.MinValue;

    /// <summary>
    /// These lists are replaced, not copied, when the network reports friends, so they may be the
    /// very lists passed in the event args.
    /// </summary>
    private IList<SocialNetworkUser> friendsInApp = new List<SocialNetworkUser>();
    private IList<SocialNetworkUser> friendsNotInApp = new List<SocialNetworkUser>();
    private IList<string> joinedGroups = new List<string>();

    /// <summary>
    /// Initializes a new instance of the <see cref="SocialNetworkManager"/> class.
    /// </summary>
    /// <param name="socialNetwork">Social network for initialization.</param>
    private SocialNetworkManager(ISocialNetwork socialNetwork)
    {
        // Handlers are attached before initialization starts, so events raised during
        // StartInitialization still reach this manager.
        this.socialNetwork = socialNetwork;
        AddSocialEventHandlers();
        socialNetwork.StartInitialization();
    }

    #region Events

    /// <summary>
    /// Occurs when player is logged in.
    /// </summary>
    public event Action<SocialNetworkAccessData> LoginSucceed;

    /// <summary>
    /// Occurs when friends list is received.
    /// </summary>
    public event Action<SocialNetworkFriendsReceivedEventArgs> FriendsReceived;

    /// <summary>
    /// Occurs when groups membership is checked.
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

    #region Manager Instances

    /// <summary>
    /// Gets the manager of VK network.
    /// </summary>
    public static SocialNetworkManager VkManager
    {
        get
        {
            if (vkManager == null)
            {
                // The constructor calls StartInitialization, so the first access to this property
                // also starts the network's initialization.
                vkManager = new SocialNetworkManager(VkSocialNetwork.Instance);
            }

            return vkManager;
        }
    }

    /// <summary>
    /// Gets the manager of Facebook network.
    /// </summary>
    public static SocialNetworkManager FacebookManager
    {
        get
        {
            if (facebookManager == null)
            {
                facebookManager = new SocialNetworkManager(FacebookSocialNetwork.Instance);
            }

            return facebookManager;
        }
    }

    /// <summary>
    /// Gets the manager of iOS Game Center.
    /// </summary>
    public static SocialNetworkManager GameCenterManager
    {
        get
        {
            if (gameCenterManager == null)
            {
                // Unlike VK and Facebook, Game Center and Google Play get a fresh network object
                // rather than a shared instance.
                gameCenterManager = new SocialNetworkManager(new GameCenterSocialNetwork());
            }

            return gameCenterManager;
        }
    }

    /// <summary>
    /// Gets the manager of Google Play Games.
    /// </summary>
    public static SocialNetworkManager GooglePlayManager
    {
        get
        {
            if (googlePlayManager == null)
            {
                googlePlayManager = new SocialNetworkManager(new GooglePlaySocialNetwork());
            }

            return googlePlayManager;
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the current player.
    /// </summary>
    public SocialNetworkUser Player
    {
        get
        {
            return socialNetwork.Player;
        }
    }

    /// <summary>
    /// Gets a value indicating whether player logged in social network account.
    /// </summary>
    public bool IsLoggedIn
    {
        get
        {
            return socialNetwork.IsLoggedIn;
        }
    }

    /// <summary>
    /// Gets a value indicating whether InApp is installed.
    /// </summary>
    public bool IsAppInstalled
    {
        get
        {
            return socialNetwork.IsAppInstalled;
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
            return socialNetwork.FriendInviteType;
        }
    }

    #endregion

    #region Operations of the network

    /// <summary>
    /// Logins. User may need to enter login data to social network account.
    /// </summary>
    /// <remarks>
    /// If already in process of authorization - nothing happens.
    /// Possible results of operation are plased in corresponding events.
    /// </remarks>
    public void LogIn()
    {
        socialNetwork.LogIn();
    }

    /// <summary>
    /// Logouts current player.
    /// </summary>
    /// <remarks>
    /// Clears user's account and cache.
    /// </remarks>
    public void LogOut()
    {
        socialNetwork.LogOut();
        // The cache is cleared after the network logs out, so a later friends request always goes
        // to the network instead of returning the previous player's lists.
        ClearCache();
    }

    /// <summary>
    /// Sends invite to user to join the app using given message.
    /// </summary>
    /// <param name="userId">The user id of person you need to invite.</param>
    /// <param name="message">The message to send to user.</param>
    /// <remarks>Makes any operation only if player has been logged in.</remarks>
    public void Invite(string userId, string message)
    {
        socialNetwork.Invite(userId, message);
    }


    /// <summary>
    /// Shows native popup with list of friends to invite them to InApp
    /// </summary>
    /// <param name="title">Title of native popup.</param>
    /// <param name="message">Invite message.</param>
    public void ShowNativeInvitePopup(string title, string message)
    {
        socialNetwork.ShowNativeInvitePopup(title, message);
    }

    /// <summary>
    /// Notifies the user about help by sending native notification.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <param name="message">The message.</param>
    public void NotifyUserAboutHelp(string userId, string message)
    {
        socialNetwork.NotifyUserAboutHelp(userId, message);
    }

    /// <summary>
    /// Requests friends list of currently logged in player in InApp.
    /// </summary>
    /// <remarks>
    /// Working only if player has been logged in. Doesn't invoke social network service in the case the info already obtained and is up to date,
    /// calls <see cref="FriendsReceived"/> event with cached info instead.
    /// </remarks>
    public void RequestFriendsInApp()
    {
        // The timestamp starts at DateTime.MinValue, so the first request always reaches the
        // network; ServerTime is compared with a timestamp also taken from ServerTime.
        TimeSpan timeSinceLastUpdate = ServerTime.UtcNow - lastFriendsInAppUpdateTime;
        if (timeSinceLastUpdate >= friendsRefreshInterval)
        {
            // The cache is refreshed only when the network raises FriendsReceived; if it raises an
            // error instead, the timestamp stays old and the next call asks the network again.
            socialNetwork.RequestFriendsInApp();
        }
        else
        {
            // The cached answer is raised synchronously inside this call, while a network answer
            // arrives later through the event.
            SocialNetworkFriendsReceivedEventArgs e = new SocialNetworkFriendsReceivedEventArgs(friendsInApp, true);
            OnFriendsReceived(e);
        }
    }

    /// <summary>
    /// Requests friends list of currently logged in player not in InApp.
    /// </summary>
    /// <remarks>
    /// Working only if player has been logged in. Doesn't invoke social network service in the case the info already obtained and is up to date,
    /// calls <see cref="FriendsReceived"/> event with cached info instead.
    /// </remarks>
    public void RequestFriendsNotInApp()
    {
        TimeSpan timeSinceLastUpdate = ServerTime.UtcNow - lastFriendsNotInAppUpdateTime;
        if (timeSinceLastUpdate >= friendsRefreshInterval)
        {
            socialNetwork.RequestFriendsNotInApp();
        }
        else
        {
            SocialNetworkFriendsReceivedEventArgs e = new SocialNetworkFriendsReceivedEventArgs(friendsNotInApp, false);
            OnFriendsReceived(e);
        }
    }

    /// <summary>
    /// Checks membership in specified group.
    /// </summary>
    /// <param name="groupId">The group id.</param>
    /// <remarks>
    /// Result of the operation is placed in <see cref="GroupMembershipChecked"/> event.
    /// </remarks>
    public void CheckGroupMembership(string groupId)
    {
        socialNetwork.CheckGroupMembership(groupId);
    }

    /// <summary>
    /// Joins specified group.
    /// </summary>
    /// <param name="groupId">The group id.</param>
    /// <remarks>
    /// Result of the operation is placed in <see cref="GroupJoined"/> event.
    /// </remarks>
    public void JoinGroup(string groupId)
    {
        socialNetwork.JoinGroup(groupId);
    }

    /// <summary>
    /// Determines whether player is the member of the group.
    /// </summary>
    /// <param name="groupId">The group id.</param>
    public bool IsGroupMember(string groupId)
    {
        return joinedGroups.Contains(groupId);
    }

    /// <summary>
    /// Finds friend with specified user id.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <returns>User with specified id.</returns>
    public SocialNetworkUser FindFriend(string userId)
    {
        if (Application.isEditor)
        {
            // In the editor the id is ignored and the first in-app friend is returned, so this
            // throws if that list is empty while logged in.
            return IsLoggedIn ? friendsInApp[0] : null;
        }

        // Not-in-app friends come first, so if an id is in both lists the not-in-app entry wins;
        // returns null when no friend matches.
        List<SocialNetworkUser> allFriends = new List<SocialNetworkUser>(friendsNotInApp);
        allFriends.AddRange(friendsInApp);

        return allFriends.Find((friend) => { return friend.Id == userId; });
    }

    /// <summary>
    /// Gets the friends list in InApp.
    /// </summary>
    /// <returns>Collection of user's friends in Pocket Troopers.</returns>
    public IEnumerable<SocialNetworkUser> GetFriendsInApp()
    {
        return friendsInApp;
    }

    /// <summary>
    /// Gets the friends list not in InApp.
    /// </summary>
    /// <returns>Collection of user's friends not in Pocket Troopers.</returns>
    public IEnumerable<SocialNetworkUser> GetFriendsNotInApp()
    {
        return friendsNotInApp;
    }

    #endregion

    /// <summary>
    /// Removes the duplicated friends.
    /// </summary>
    /// <param name="sourceList">The source list.</param>
    /// <param name="lookupList">The lookup list.</param>
    private static void RemoveDuplicatedFriends(IList<SocialNetworkUser> sourceList, IEnumerable<SocialNetworkUser> lookupList)
    {
        // For each user in lookupList, the first user in sourceList with the same Id is removed;
        // sourceList is modified in place.
        foreach (SocialNetworkUser lookupItem in lookupList)
        {
            // Only one match per lookup item is removed, so repeated ids in sourceList leave later
            // copies behind.
            SocialNetworkUser friend = sourceList.FirstOrDefault((user) => { return user.Id == lookupItem.Id; });
            if (friend != null)
            {
                sourceList.Remove(friend);
            }
        }
    }

    /// <summary>
    /// Adds the social event handlers.
    /// </summary>
    private void AddSocialEventHandlers()
    {
        socialNetwork.LoginSucceed += SocialNetwork_LoginSucceed;
        socialNetwork.FriendsReceived += SocialNetwork_FriendsReceived;
        socialNetwork.GroupJoined += SocialNetwork_GroupJoined;
        socialNetwork.GroupMembershipChecked += SocialNetwork_GroupMembershipChecked;
        socialNetwork.ErrorOccurred += SocialNetwork_ErrorOccurred;
    }

    /// <summary>
    /// Updates the joined groups list.
    /// </summary>
    /// <param name="groupId">The group id.</param>
    /// <param name="isMember">if set to <c>true</c> user is group member.</param>
    private void UpdateJoinedGroups(string groupId, bool isMember)
    {
        // The list stays free of duplicates: an id is added only when absent and removed only when
        // present.
        if (isMember && !joinedGroups.Contains(groupId))
        {
            joinedGroups.Add(groupId);
        }
        else if (!isMember && joinedGroups.Contains(groupId))
        {
            joinedGroups.Remove(groupId);
        }
    }

    /// <summary>
    /// Clears the cache.
    /// </summary>
    private void ClearCache()
    {
        // MinValue timestamps force the next friends requests to query the network.
        this.lastFriendsInAppUpdateTime = DateTime.MinValue;
        this.lastFriendsNotInAppUpdateTime = DateTime.MinValue;
        this.friendsInApp.Clear();
        this.friendsNotInApp.Clear();
        this.joinedGroups.Clear();
    }

    /// <summary>
    /// Handles the LoginSucceed event of the socialNetwork network.
    /// </summary>
    /// <param name="accessData">The token of login.</param>
    private void SocialNetwork_LoginSucceed(SocialNetworkAccessData accessData)
    {
        OnLoginSucceed(accessData);
    }

    /// <summary>
    /// Handles the FriendsReceived event of the socialNetwork network.
    /// </summary>
    /// <param name="e">The <see cref="SocialNetworkFriendsReceivedEventArgs"/> instance containing the event data.</param>
    private void SocialNetwork_FriendsReceived(SocialNetworkFriendsReceivedEventArgs e)
    {
        if (e.ArePlayersInApp)
        {
            // The fresh list becomes the cache, and anyone found here is dropped from the other
            // list, so a friend is never listed both as in-app and not-in-app.
            this.friendsInApp = e.Friends;
            this.lastFriendsInAppUpdateTime = ServerTime.UtcNow;
            // This removes from friendsNotInApp, which may be a list handed in by the network, so
            // that list is changed as well.
            RemoveDuplicatedFriends(friendsNotInApp, friendsInApp);
        }
        else
        {
            this.friendsNotInApp = e.Friends;
            this.lastFriendsNotInAppUpdateTime = ServerTime.UtcNow;
            RemoveDuplicatedFriends(friendsInApp, friendsNotInApp);
        }

        // Subscribers are notified after the cache and timestamp are updated, so they see
        // consistent data if they query the manager.
        OnFriendsReceived(e);
    }

    /// <summary>
    /// Handles the GroupJoined event of the socialNetwork network.
    /// </summary>
    /// <param name="groupId">The group id.</param>
    private void SocialNetwork_GroupJoined(string groupId)
    {
        // Membership is recorded before subscribers run, so IsGroupMember returns true inside
        // their handlers.
        UpdateJoinedGroups(groupId, true);
        OnGroupJoined(groupId);
    }

    /// <summary>
    /// Handles the GroupMembershipChecked event of the socialNetwork network.
    /// </summary>
    /// <param name="e">The <see cref="GroupMembershipCheckedEventArgs"/> instance containing the event data.</param>
    private void SocialNetwork_GroupMembershipChecked(GroupMembershipCheckedEventArgs e)
    {
        UpdateJoinedGroups(e.GroupId, e.IsMember);
        OnGroupMembershipChecked(e);
    }

    /// <summary>
    /// Handles the ErrorOccurred event of the social network.
    /// </summary>
    /// <param name="e">The <see cref="SocialNetworkErrorEventArgs"/> instance containing the event data.</param>
    private void SocialNetwork_ErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        OnErrorOccurred(e);
    }

    /// <summary>
    /// Called when login is succeed.
    /// </summary>
    /// <param name="accessData">The access token.</param>
    private void OnLoginSucceed(SocialNetworkAccessData accessData)
    {
        // The null check avoids calling an event that has no subscribers.
        if (LoginSucceed != null)
        {
            LoginSucceed(accessData);
        }
    }

    /// <summary>
    /// Called when friends list is received.
    /// </summary>
    /// <param name="e">The <see cref="SocialNetworkFriendsReceivedEventArgs"/> instance containing the event data.</param>
    private void OnFriendsReceived(SocialNetworkFriendsReceivedEventArgs e)
    {
        if (FriendsReceived != null)
        {
            FriendsReceived(e);
        }
    }

    /// <summary>
    /// Called when group membership is checked.
    /// </summary>
    /// <param name="e">The <see cref="GroupMembershipCheckedEventArgs"/> instance containing the event data.</param>
    private void OnGroupMembershipChecked(GroupMembershipCheckedEventArgs e)
    {
        if (this.GroupMembershipChecked != null)
        {
            this.GroupMembershipChecked(e);
        }
    }

    /// <summary>
    /// Called when user is joined to group.
    /// </summary>
    /// <param name="groupId">The group id.</param>
    private void OnGroupJoined(string groupId)
    {
        if (this.GroupJoined != null)
        {
            this.GroupJoined(groupId);
        }
    }

    /// <summary>
    /// Called when error is occurred.
    /// </summary>
    /// <param name="e">The <see cref="SocialNetworkErrorEventArgs"/> instance containing the event data.</param>
    private void OnErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        if (ErrorOccurred != null)
        {
            ErrorOccurred(e);
        }
    }
}
