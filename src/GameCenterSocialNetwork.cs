using System;
using Dranera.PocketTroopers;

/// <summary>
/// Implements IOS Game Center
/// </summary>
public sealed class GameCenterSocialNetwork : ISocialNetwork
{
    #region Events

    /// <summary>
    /// Occurs when error is occurred.
    /// </summary>
    public event Action<SocialNetworkErrorEventArgs> ErrorOccurred;

    /// <summary>
    /// Occurs when friends list is received.
    /// </summary>
    public event Action<SocialNetworkFriendsReceivedEventArgs> FriendsReceived;

    /// <summary>
    /// Occurs when player is joined to the group.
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
    /// Gets the FriendInviteType
    /// </summary>
    /// <returns>FriendInviteType is NotAvailable always</returns>
    public FriendInviteType FriendInviteType
    {
        // Game Center reports no invite support and never logs in; login and most requests throw.
        get
        {
            return FriendInviteType.NotAvailable;
        }
    }

    /// <summary>
    /// Gets a value indicating whether app is installed.
    /// </summary>
    public bool IsAppInstalled
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is logged in.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is logged in; otherwise, <c>false</c>.
    /// </value>
    public bool IsLoggedIn
    {
        get
        {
            // Always false, so the manager's cached lists are never filled from this network.
            return false;
        }
    }

    /// <summary>
    /// Gets the player's data.
    /// </summary>
    public SocialNetworkUser Player { get; private set; }

    /// <summary>
    /// Checks group membership. Not supported by Game Center.
    /// </summary>
    public void CheckGroupMembership(string groupId)
    {
        // Calling this throws, so callers must avoid group features for Game Center.
        throw new NotImplementedException("CheckGroupMembership does not implemented for Game Center");
    }

    /// <summary>
    /// Sends invite to user to join the app using given message.
    /// Currently not util.
    /// </summary>
    /// <param name="userId">The user id of person you need to invite.</param>
    /// <param name="message">The message to send to user.</param>
    public void Invite(string userId, string message)
    {
        throw new NotImplementedException("Can't send invite to certain user.");
    }

    /// <summary>
    /// Joins the group.
    /// Currently not util.
    /// </summary>
    /// <param name="groupId">The id of the group.</param>
    public void JoinGroup(string groupId)
    {
        throw new NotImplementedException("Can't join group.");
    }

    /// <summary>
    /// Starts the initialization.
    /// </summary>
    public void StartInitialization()
    {
    }

    /// <summary>
    /// Requests to login the user
    /// </summary>
    public void LogIn()
    {
        // Callers must not call login on this network; it throws unconditionally.
        throw new NotImplementedException("Game Center Login implemented only for IOS platform");
    }

    /// <summary>
    /// Requests to logout the user
    /// </summary>
    public void LogOut()
    {
        throw new NotImplementedException("Game Center LogOut implemented only for IOS platform");
    }

    /// <summary>
    /// Notifies the user about help by sending native notification.
    /// Facebook implementation only.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <param name="message">The message.</param>
    public void NotifyUserAboutHelp(string userId, string message)
    {
    }

    /// <summary>
    /// Requests to recieve a friends list
    /// </summary>
    public void RequestFriendsInApp()
    {
        // Throws even on the manager's first request, because the initial cache timestamp forces a
        // network call.
        throw new NotImplementedException("Game Center RequestFriendsInApp implemented only for IOS platform");
    }

    /// <summary>
    /// Requests to recieve a friends list
    /// </summary>
    public void RequestFriendsNotInApp()
    {
        throw new NotImplementedException("Game Center RequestFriendsNotInApp implemented only for IOS platform");
    }

    /// <summary>
    /// Shows native popup with list of friends to invite them to Pocket Troopers
    /// </summary>
    /// <param name="message">Invite message</param>
    public void ShowNativeInvitePopup(string title, string message)
    {
        throw new NotImplementedException("Can't show native invite popup.");
    }
}
