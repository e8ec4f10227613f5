// Stand-in for Google Play Games services (GooglePlayGames): signs a local test user in and answers from that user's data.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Events;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// The Play Games platform. It talks to no server: authentication signs the local test user in (see the StandIn
    /// members, which tests may change) and friends come from that user's data.
    /// </summary>
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly PlayGamesLocalUser user;

        private readonly EventsClient events = new EventsClient();

        private bool authenticated;

        private IUserProfile[] loadedFriends = new PlayGamesUserProfile[0];

        private PlayGamesPlatform()
        {
            this.user = new PlayGamesLocalUser(this);
        }

        /// <summary>
        /// Test hook: the player id the sign-in signs in with.
        /// </summary>
        public static string StandInUserId { get; set; } = "g-test-player-1";

        /// <summary>
        /// Test hook: the display name of the signed-in player.
        /// </summary>
        public static string StandInUserName { get; set; } = "Test Player";

        /// <summary>
        /// Test hook: the avatar address of the signed-in player.
        /// </summary>
        public static string StandInAvatarUrl { get; set; } = string.Empty;

        /// <summary>
        /// Test hook: the signed-in player's friends (none by default).
        /// </summary>
        public static List<PlayGamesUserProfile> StandInFriends { get; } = new List<PlayGamesUserProfile>();

        /// <summary>
        /// The platform.
        /// </summary>
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }

                return instance;
            }
        }

        /// <summary>
        /// The local player (its id and name are empty until signed in).
        /// </summary>
        public ILocalUser localUser
        {
            get { return this.user; }
        }

        /// <summary>
        /// The events client: counts event increments.
        /// </summary>
        public IEventsClient Events
        {
            get { return this.events; }
        }

        /// <summary>
        /// Signs the test player in and calls back with true.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            this.authenticated = true;
            if (callback != null)
            {
                callback(true);
            }
        }

        /// <summary>
        /// Whether a player is signed in.
        /// </summary>
        public bool IsAuthenticated()
        {
            return this.authenticated;
        }

        /// <summary>
        /// Signs the player out.
        /// </summary>
        public void SignOut()
        {
            this.authenticated = false;
            this.loadedFriends = new PlayGamesUserProfile[0];
        }

        /// <summary>
        /// The signed-in player's id, or "0" when no one is signed in.
        /// </summary>
        public string GetUserId()
        {
            return this.authenticated ? StandInUserId : "0";
        }

        /// <summary>
        /// Calls back with the signed-in player's id token (null when no one is signed in).
        /// </summary>
        public void GetIdToken(Action<string> idTokenCallback)
        {
            if (idTokenCallback != null)
            {
                idTokenCallback(this.authenticated ? "stand-in-id-token-" + StandInUserId : null);
            }
        }

        /// <summary>
        /// Loads the signed-in player's friends; calls back with false when no one is signed in.
        /// </summary>
        public void LoadFriends(ILocalUser user, Action<bool> callback)
        {
            if (this.authenticated)
            {
                this.loadedFriends = StandInFriends.ToArray();
            }

            if (callback != null)
            {
                callback(this.authenticated);
            }
        }

        /// <summary>
        /// The friends loaded by the last LoadFriends (PlayGamesUserProfile objects).
        /// </summary>
        public IUserProfile[] GetFriends()
        {
            return this.loadedFriends;
        }

        private sealed class EventsClient : IEventsClient
        {
            private readonly Dictionary<string, ulong> counts = new Dictionary<string, ulong>();

            public void IncrementEvent(string eventId, uint stepsToIncrement)
            {
                ulong count;
                this.counts.TryGetValue(eventId, out count);
                this.counts[eventId] = count + stepsToIncrement;
            }
        }
    }

    /// <summary>
    /// A Play Games player: id, display name and avatar.
    /// </summary>
    public class PlayGamesUserProfile : IUserProfile
    {
        private readonly string displayName;

        private readonly string playerId;

        private readonly string avatarUrl;

        public PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
        {
            this.displayName = displayName;
            this.playerId = playerId;
            this.avatarUrl = avatarUrl;
        }

        public virtual string userName
        {
            get { return this.displayName; }
        }

        public virtual string id
        {
            get { return this.playerId; }
        }

        /// <summary>
        /// The address of the player's avatar.
        /// </summary>
        public virtual string AvatarURL
        {
            get { return this.avatarUrl; }
        }

        public bool isFriend
        {
            get { return true; }
        }

        public UserState state
        {
            get { return UserState.Online; }
        }

        /// <summary>
        /// The avatar image (not loaded: null).
        /// </summary>
        public Texture2D image
        {
            get { return null; }
        }
    }

    /// <summary>
    /// The local player: the signed-in test player, or empty values while no one is signed in.
    /// </summary>
    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        private readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
            : base(string.Empty, string.Empty, string.Empty)
        {
            this.platform = platform;
        }

        public bool authenticated
        {
            get { return this.platform.IsAuthenticated(); }
        }

        public bool underage
        {
            get { return false; }
        }

        /// <summary>
        /// The friends loaded by the last LoadFriends.
        /// </summary>
        public IUserProfile[] friends
        {
            get { return this.platform.GetFriends(); }
        }

        public void Authenticate(Action<bool> callback)
        {
            this.platform.Authenticate(callback, false);
        }

        public void Authenticate(Action<bool, string> callback)
        {
            this.platform.Authenticate(success => callback?.Invoke(success, null), false);
        }

        public void LoadFriends(Action<bool> callback)
        {
            this.platform.LoadFriends(this, callback);
        }

        public override string userName
        {
            get { return this.authenticated ? PlayGamesPlatform.StandInUserName : string.Empty; }
        }

        public override string id
        {
            get { return this.authenticated ? PlayGamesPlatform.StandInUserId : string.Empty; }
        }

        public override string AvatarURL
        {
            get { return this.authenticated ? PlayGamesPlatform.StandInAvatarUrl : string.Empty; }
        }
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Records game events on Play Games.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Adds the steps to the event's count.
        /// </summary>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
