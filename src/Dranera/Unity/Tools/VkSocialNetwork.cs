using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.SocialNetworks;
using UnityEngine;

namespace Dranera.Unity.Tools
{
    /// <summary>
    /// Represents the VK social network. The calls go to the VK plugin through <see cref="VK"/>;
    /// the plugin answers by messages to the <see cref="VKEventListener"/> object, whose events are
    /// turned into the events of <see cref="ISocialNetwork"/>.
    /// </summary>
    public sealed class VkSocialNetwork : PersistentGenericSingleton<VkSocialNetwork>, ISocialNetwork
    {
        #region Constants

        /// <summary>
        /// Request type of the friends who play the game and of the notifications about help.
        /// </summary>
        private const VKRequestType InAppRequestType = (VKRequestType)0;

        /// <summary>
        /// Request type of the friends who do not play the game and of the invitations.
        /// </summary>
        private const VKRequestType NotInAppRequestType = (VKRequestType)1;

        private const string InviteRequestName = "invite";

        private const string HelpRequestName = "help";

        #endregion

        #region Fields

        private VKEventListener listener;

        private OAuthSocialNetworkAccessData accessToken;

        private bool isNetworkAvailableInCurrentCountry;

        private bool isLoginInProgress;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when an error is occurred.
        /// </summary>
        public event Action<SocialNetworkErrorEventArgs> ErrorOccurred;

        /// <summary>
        /// Occurs when a friends list is received.
        /// </summary>
        public event Action<SocialNetworkFriendsReceivedEventArgs> FriendsReceived;

        /// <summary>
        /// Raises when the user joined a group.
        /// </summary>
        public event Action<string> GroupJoined;

        /// <summary>
        /// Raises when a group membership is checked.
        /// </summary>
        public event Action<GroupMembershipCheckedEventArgs> GroupMembershipChecked;

        /// <summary>
        /// Raises when the user has logged in.
        /// </summary>
        public event Action<SocialNetworkAccessData> LoginSucceed;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the current player.
        /// </summary>
        public SocialNetworkUser Player { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the player is logged in to the VK account.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return isNetworkAvailableInCurrentCountry && accessToken != null && Player != null && VK.IsLoggedIn(); }
        }

        /// <summary>
        /// Gets a value indicating whether the VK application is installed.
        /// </summary>
        public bool IsAppInstalled
        {
            get { return VK.CheckVkAppInstalled(); }
        }

        /// <summary>
        /// Gets the type of the friend invite: friends are invited one by one from the game's own
        /// list.
        /// </summary>
        public FriendInviteType FriendInviteType
        {
            get { return FriendInviteType.Custom; }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Initializes the plugin and, when a session is already open, restores it.
        /// </summary>
        public void StartInitialization()
        {
            var gameConfigProvider = new GameConfigProvider();
            var countryCode = DeviceLocationWrapper.GetDeviceLocaleCountryCode();
            isNetworkAvailableInCurrentCountry = gameConfigProvider.IsSocialNetworkAvailable(SocialNetworkName.VK, countryCode, SystemInfo.operatingSystem);
            EnsureListener();
            VK.Initialize();
            if (isNetworkAvailableInCurrentCountry && VK.IsLoggedIn())
            {
                VK.GetAccessToken();
            }
        }

        /// <summary>
        /// Logs in to the VK account; the result comes with <see cref="LoginSucceed"/> or
        /// <see cref="ErrorOccurred"/>.
        /// </summary>
        public void LogIn()
        {
            if (IsLoggedIn)
            {
                OnLoginSucceed(accessToken);
                return;
            }

            EnsureListener();
            isLoginInProgress = true;
            VK.Login();
        }

        /// <summary>
        /// Logs the player out and forgets the account.
        /// </summary>
        public void LogOut()
        {
            VK.Logout();
            isLoginInProgress = false;
            accessToken = null;
            Player = null;
        }

        /// <summary>
        /// Sends the user an invitation to the game.
        /// </summary>
        public void Invite(string userId, string message)
        {
            VK.SendUserRequest(long.Parse(userId, CultureInfo.InvariantCulture), message, NotInAppRequestType, InviteRequestName);
        }

        /// <summary>
        /// VK has no native invite dialog; friends are invited one by one with <see cref="Invite"/>.
        /// </summary>
        public void ShowNativeInvitePopup(string title, string message)
        {
            throw new NotSupportedException("VK has no native invite popup.");
        }

        /// <summary>
        /// Notifies the user that the player has used the help of the user's soldier.
        /// </summary>
        public void NotifyUserAboutHelp(string userId, string message)
        {
            VK.SendUserRequest(long.Parse(userId, CultureInfo.InvariantCulture), message, InAppRequestType, HelpRequestName);
        }

        /// <summary>
        /// Requests the player's friends who play the game.
        /// </summary>
        public void RequestFriendsInApp()
        {
            VK.GetAppFriendsList(InAppRequestType);
        }

        /// <summary>
        /// Requests the player's friends who do not play the game.
        /// </summary>
        public void RequestFriendsNotInApp()
        {
            VK.GetAppFriendsList(NotInAppRequestType);
        }

        /// <summary>
        /// Checks whether the player is a member of the group.
        /// </summary>
        public void CheckGroupMembership(string groupId)
        {
            VK.IsUserMemberOfGroup(int.Parse(groupId, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Joins the player to the group.
        /// </summary>
        public void JoinGroup(string groupId)
        {
            VK.JoinGroup(int.Parse(groupId, CultureInfo.InvariantCulture));
        }

        #endregion

        #region Methods

        /// <summary>
        /// The plugin's answers are addressed to the object named VKEventListener, which is made
        /// when the scene has none.
        /// </summary>
        private void EnsureListener()
        {
            if (listener != null)
            {
                return;
            }

            listener = FindObjectOfType<VKEventListener>();
            if (listener == null)
            {
                var listenerObject = new GameObject(typeof(VKEventListener).Name);
                DontDestroyOnLoad(listenerObject);
                listener = listenerObject.AddComponent<VKEventListener>();
            }

            listener.AccessTokenReceived += Listener_AccessTokenReceived;
            listener.UsersReceived += Listener_UsersReceived;
            listener.FriendsReceived += Listener_FriendsReceived;
            listener.IsGroupMemberReceived += Listener_IsGroupMemberReceived;
            listener.GroupJoined += Listener_GroupJoined;
            listener.ErrorOccurred += Listener_ErrorOccurred;
        }

        private void Listener_AccessTokenReceived(OAuthSocialNetworkAccessData token)
        {
            accessToken = token;
            Player = new SocialNetworkUser(token.UserId);
            int userId;
            if (int.TryParse(token.UserId, NumberStyles.Integer, CultureInfo.InvariantCulture, out userId))
            {
                VK.GetUser(userId);
            }

            // A restored session is reported only when the player asked to log in; otherwise its
            // friends are fetched straight away, as Facebook's restored session does.
            if (isLoginInProgress)
            {
                isLoginInProgress = false;
                OnLoginSucceed(token);
            }
            else
            {
                RequestFriendsInApp();
            }
        }

        private void Listener_UsersReceived(VKUser[] users)
        {
            if (Player == null || users == null)
            {
                return;
            }

            var user = users.FirstOrDefault(item => item.Id.ToString(CultureInfo.InvariantCulture) == Player.Id);
            if (user != null)
            {
                Player.FirstName = user.FirstName;
                Player.LastName = user.LastName;
                Player.AvatarURL = user.AvatarURL;
            }
        }

        private void Listener_FriendsReceived(VKFriendsResponse response)
        {
            var friends = new List<SocialNetworkUser>();
            if (response.VKUsers != null)
            {
                foreach (var user in response.VKUsers)
                {
                    friends.Add(new SocialNetworkUser(user.Id.ToString(CultureInfo.InvariantCulture), user.FirstName, user.LastName, user.AvatarURL));
                }
            }

            OnFriendsReceived(new SocialNetworkFriendsReceivedEventArgs(friends, response.RequestType == InAppRequestType));
        }

        private void Listener_IsGroupMemberReceived(VKGroupMemberEventArgs e)
        {
            OnGroupMembershipChecked(new GroupMembershipCheckedEventArgs(e.GroupId.ToString(CultureInfo.InvariantCulture), e.IsMember));
        }

        private void Listener_GroupJoined(VKGroupMemberEventArgs e)
        {
            OnGroupJoined(e.GroupId.ToString(CultureInfo.InvariantCulture));
        }

        private void Listener_ErrorOccurred(VKErrorEventArgs e)
        {
            if (e.ErrorType == VKErrorType.AccessTokenReceiveFailed)
            {
                isLoginInProgress = false;
            }

            OnErrorOccurred(new SocialNetworkErrorEventArgs(ToSocialNetworkErrorType(e.ErrorType), e.ErrorDescription));
        }

        private static SocialNetworkErrorType ToSocialNetworkErrorType(VKErrorType errorType)
        {
            switch (errorType)
            {
                case VKErrorType.AccessTokenReceiveFailed:
                    return SocialNetworkErrorType.AccessTokenReceiveFailed;
                case VKErrorType.CantReceiveFriendsList:
                    return SocialNetworkErrorType.CantReceiveFriendsList;
                case VKErrorType.CantReceiveUsers:
                    return SocialNetworkErrorType.CantReceiveUsers;
                case VKErrorType.CantGetInfoAboutGroupMembership:
                    return SocialNetworkErrorType.CantGetInfoAboutGroupMembership;
                case VKErrorType.CantJoinGroup:
                    return SocialNetworkErrorType.CantJoinGroup;
                default:
                    return SocialNetworkErrorType.CantSendAppRequest;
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

        #endregion
    }
}
