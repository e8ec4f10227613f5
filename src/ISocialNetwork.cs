/*
 * Defines a social-network session. Every method returns void, so the results of login, friend
 * requests, group checks and group joins come back through the events, and ErrorOccurred carries
 * failures. StartInitialization is declared alongside LogIn; nothing in the interface fixes the
 * order in which they are called.
 */
using System;
using Dranera.PocketTroopers;

public interface ISocialNetwork
{
    event Action<SocialNetworkAccessData> LoginSucceed;
    event Action<SocialNetworkFriendsReceivedEventArgs> FriendsReceived;
    event Action<GroupMembershipCheckedEventArgs> GroupMembershipChecked;
    event Action<string> GroupJoined;
    event Action<SocialNetworkErrorEventArgs> ErrorOccurred;

    SocialNetworkUser Player { get; }
    bool IsLoggedIn { get; }
    bool IsAppInstalled { get; }
    FriendInviteType FriendInviteType { get; }

    void LogIn();
    void LogOut();
    void Invite(string userId, string message);
    void ShowNativeInvitePopup(string title, string message);
    void NotifyUserAboutHelp(string userId, string message);
    void RequestFriendsInApp();
    void RequestFriendsNotInApp();
    void CheckGroupMembership(string groupId);
    void JoinGroup(string groupId);
    void StartInitialization();
}
