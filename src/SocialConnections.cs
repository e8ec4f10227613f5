/*
 * Groups one SocialConnection per supported network (VK, Facebook, Game Center, Google Play) and
 * exposes only those that device-country and operating-system configuration allows, both through
 * enumeration and in most queries. It forwards connect, disconnect and failure events from those
 * connections and owns the friends' army and stats storages, clearing both once no network remains
 * connected. Lookups of users by identity try connected networks in SocialNetworkName order and
 * stop at the first match. Update takes per-network server data and hands each network its own
 * section.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class SocialConnections : IEnumerable<SocialConnection>, IFriendsStatsStorage
{
    private readonly FriendsStatsStorage friendsStatsStorage;
    private readonly FriendsArmyStrorage friendsArmyStorage;
    /// <summary>
    /// Always holds all four connections; availability filtering happens only when they are read
    /// through GetAvailableSocialConnections.
    /// </summary>
    private readonly List<SocialConnection> connections;

    public SocialConnections(PlayerResources playerResources, AuthorizationController authorizationController, ISocialConnectionComponent socialConnectionComponent)
    {
        connections = new List<SocialConnection>
                    {
                        new SocialConnection(
                            SocialNetworkManager.VkManager,
                            authorizationController.VKAuthorizationController,
                            socialConnectionComponent,
                            playerResources,
                            new VkConfiguration()
                        ),
                        new SocialConnection(
                            SocialNetworkManager.FacebookManager,
                            authorizationController.FacebookAuthorizationController,
                            socialConnectionComponent,
                            playerResources,
                            new FacebookConfiguration()
                        ),
                       new SocialConnection(
                            SocialNetworkManager.GameCenterManager,
                            authorizationController.GameCenterAuthorizationController,
                            socialConnectionComponent,
                            playerResources,
                            new GameCenterConfiguration()
                        ),
                      new SocialConnection(
                            SocialNetworkManager.GooglePlayManager,
                            authorizationController.GooglePlayAuthorizationController,
                            socialConnectionComponent,
                            playerResources,
                            new GooglePlayConfiguration()
                        )
                    };

        // Availability is evaluated once here, so only the networks available at construction get
        // their events forwarded.
        foreach (SocialConnection socialConnection in GetAvailableSocialConnections())
        {
            socialConnection.ConnectSucceeded += SocialConnection_ConnectSucceeded;
            socialConnection.DisconnectSucceeded += SocialConnection_DisconnectSucceeded;
            socialConnection.ConnectFailed += SocialConnection_ConnectFailed;
        }

        friendsArmyStorage = new FriendsArmyStrorage(socialConnectionComponent);
        friendsArmyStorage.FriendArmyLoaded += FriendsArmyStorage_FriendArmyLoaded;

        friendsStatsStorage = new FriendsStatsStorage(socialConnectionComponent);
        friendsStatsStorage.FriendsStatsRefreshed += FriendsStatsStorage_FriendsStatsRefreshed;
    }

    public event Action ConnectSucceeded;
    public event Action ConnectFailed;
    public event Action<EventArgs> DisconnectSucceeded;
    public event Action FriendsStatsRefreshed;

    public event Action<FriendArmyReceivedEventArgs> FriendArmyLoaded;

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public bool HasConnectedSocialNetworks
    {
        // Enumerating this goes through GetEnumerator, so only available networks count toward the
        // result.
        get { return this.Any(item => item.IsConnected); }
    }

    public bool AreAllConnectionsExist
    {
        // Only available networks are checked, so the result is true when none are available.
        get { return this.All(item => item.IsExists); }
    }

    public PlayerSocialIdentity SocialIdentity
    {
        get
        {
            // These lookups use the full list rather than the available subset, so unavailable
            // networks still contribute, normally as an empty id.
            SocialConnection vkConnection = GetSocialConnection(SocialNetworkName.Vk);
            SocialConnection deprecatedFacebookConnection = GetSocialConnection(SocialNetworkName.Facebook);
            SocialConnection gameCenterConnection = GetSocialConnection(SocialNetworkName.GameCenter);
            SocialConnection googlePlayConnection = GetSocialConnection(SocialNetworkName.GooglePlay);
            
            return new PlayerSocialIdentity(vkConnection.PlayerSocialId, deprecatedFacebookConnection.PlayerSocialId, gameCenterConnection.PlayerSocialId, googlePlayConnection.PlayerSocialId);
        }
    }

    public void RefreshFriendsStats()
    {
        // Does nothing when no available network is connected, so no stats request is made.
        if (HasConnectedSocialNetworks)
        {
            friendsStatsStorage.RefreshFriendsStats();
        }
    }

    /// <summary>
    /// Returns only cached stats that belong to in-app friends on currently connected networks, or
    /// an empty list when nothing is connected.
    /// </summary>
    public List<PlayerStats> GetFriendsStats()
    {
        if (HasConnectedSocialNetworks)
        {
            IEnumerable<PlayerStats> allFriendsStats = friendsStatsStorage.GetFriendsStats();
            return GetConnectedNetworksFriendsStats(allFriendsStats);
        }
        return new List<PlayerStats>();
    }

    /// <summary>
    /// A null section for any network marks only that connection as not existing;
    /// socialConnectionsData itself must not be null.
    /// </summary>
    public void Update(SocialConnectionsData socialConnectionsData)
    {
        SocialConnection vkConnection = GetSocialConnection(SocialNetworkName.Vk);
        SocialConnection facebookConnection = GetSocialConnection(SocialNetworkName.Facebook);
        SocialConnection gameCenterConnection = GetSocialConnection(SocialNetworkName.GameCenter);
        SocialConnection googlePlayConnection = GetSocialConnection(SocialNetworkName.GooglePlay);

        vkConnection.Update(socialConnectionsData.Vk);
        facebookConnection.Update(socialConnectionsData.Facebook);
        gameCenterConnection.Update(socialConnectionsData.GameCenter);
        googlePlayConnection.Update(socialConnectionsData.GooglePlay);
    }

    /// <summary>
    /// A cached army raises FriendArmyLoaded synchronously. On a miss, loading starts and the event
    /// comes later through FriendsArmyStorage_FriendArmyLoaded.
    /// </summary>
    public void LoadFriendArmy(string friendGameId)
    {
        ISoldier[] friendArmy;
        if (friendsArmyStorage.TryGetFriendArmy(friendGameId, out friendArmy))
        {
            var armyReceivedEventArgs = new FriendArmyReceivedEventArgs(friendArmy);
            OnFriendArmyLoaded(armyReceivedEventArgs);
        }
        else
        {
            friendsArmyStorage.LoadFriendArmy(friendGameId);
        }
    }
    public void NotifyUserAboutHelp(PlayerSocialIdentity userSocialIdentity, string message)
    {
        // For example, if the user is an in-app friend on two connected networks, only the one
        // that sorts first by name is notified.
        foreach (SocialConnection connection in GetConnectedNetworksSorted())
        {
            string userSocialNetworkId = userSocialIdentity.GetUserSocialNetworkId(connection.SocialNetworkInfo.Name);
            IEnumerable<SocialNetworkUser> friends = connection.GetFriendsInApp();

            if (friends.Any(friend => friend.Id == userSocialNetworkId))
            {
                connection.NotifyUserAboutHelp(userSocialNetworkId, message);
                return;
            }
        }

        // Reached only when no connected network has the user among its in-app friends.
        Logger.LogWarning(string.Format("Can't find friend with social id = {0} for sending notification about help.", userSocialIdentity), "SOCIAL");
    }

    public SocialNetworkUser GetSocialUser()
    {
        // Looks up the player's own user object through their own identity; this works because
        // each network's Player is included in the candidates below.
        return GetSocialUser(SocialIdentity);
    }

    public SocialNetworkUser GetSocialUser(PlayerSocialIdentity userIdentity)
    {
        foreach (SocialConnection connection in GetConnectedNetworksSorted())
        {
            string userSocialNetworkId = userIdentity.GetUserSocialNetworkId(connection.SocialNetworkInfo.Name);
            IEnumerable<SocialNetworkUser> friends = connection.GetFriendsInApp();

            // The candidates are the in-app friends followed by the logged-in player, so the same
            // lookup finds either.
            var networkUsers = new List<SocialNetworkUser>(friends) { connection.Player };
            foreach (SocialNetworkUser networkUser in networkUsers)
            {
                if (networkUser.Id == userSocialNetworkId)
                {
                    return networkUser;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Unlike HasConnectedSocialNetworks, this checks the full list without availability filtering.
    /// </summary>
    public bool IsConnected(SocialNetworkName socialNetworkName)
    {
        return connections.Exists(connection => connection.SocialNetworkInfo.Name == socialNetworkName && connection.IsConnected);
    }

    public IEnumerator<SocialConnection> GetEnumerator()
    {
        // Availability is recomputed and a new list built on every enumeration, so results follow
        // current device locale and configuration.
        List<SocialConnection> availableSocialConnections = GetAvailableSocialConnections();
        return availableSocialConnections.GetEnumerator();
    }

    private List<SocialConnection> GetAvailableSocialConnections()
    {
        var result = new List<SocialConnection>();
        for (int i = 0; i < connections.Count; i++)
        {
            SocialConnection socialConnection = connections[i];
            if (IsSocialNetworkAvailable(socialConnection.SocialNetworkInfo.Name))
            {
                result.Add(socialConnection);
            }
        }

        return result;
    }

    private IEnumerable<SocialConnection> GetConnectedNetworksSorted()
    {
        List<SocialConnection> allConnections = GetAvailableSocialConnections();
        IEnumerable<SocialConnection> connectedNetworks = allConnections.Where(t => t.IsConnected);
        // Ordering by network name gives a fixed priority between networks regardless of their
        // position in the list.
        return connectedNetworks.OrderBy(t => t.SocialNetworkInfo.Name);
    }

    /// <summary>
    /// Gathers in-app friends from every connected network and keeps each stats entry whose
    /// identity contains any of their ids. The inner break adds an entry at most once, even if it
    /// matches friends on several networks. The cost grows with stats count times friend count.
    /// </summary>
    private List<PlayerStats> GetConnectedNetworksFriendsStats(IEnumerable<PlayerStats> allFriendsStats)
    {
        var result = new List<PlayerStats>();

        var allFriends = new List<SocialNetworkUser>();
        foreach (SocialConnection connectedSocialConnection in GetConnectedNetworksSorted())
        {
            IEnumerable<SocialNetworkUser> friends = connectedSocialConnection.GetFriendsInApp();
            allFriends.AddRange(friends);
        }

        foreach (PlayerStats playerStats in allFriendsStats)
        {
            for (int j = 0; j < allFriends.Count; j++)
            {
                SocialNetworkUser friend = allFriends[j];
                if (playerStats.PlayerSocialIdentity.HasId(friend.Id))
                {
                    result.Add(playerStats);
                    break;
                }
            }
        }

        return result;
    }

    private bool IsSocialNetworkAvailable(SocialNetworkName socialNetworkName)
    {
        // A new provider and fresh locale and OS readings are taken on each call, which happens
        // once per connection every time the available list is built.
        var gameConfigProvider = new GameConfigProvider();
        string countryCode = DeviceLocationWrapper.GetDeviceLocaleCountryCode();
        string operationSystem = SystemInfo.operatingSystem;
        return gameConfigProvider.IsSocialNetworkAvailable(socialNetworkName, countryCode, operationSystem);
    }

    private SocialConnection GetSocialConnection(SocialNetworkName socialNetworkName)
    {
        return connections.Find(connection => connection.SocialNetworkInfo.Name == socialNetworkName);
    }

    private void SocialConnection_ConnectSucceeded()
    {
        OnConnectSucceeded();
    }

    private void SocialConnection_DisconnectSucceeded(EventArgs e)
    {
        // Caches are cleared only after the last connected network disconnects; a disconnect that
        // leaves another network connected keeps them.
        if (!HasConnectedSocialNetworks)
        {
            friendsArmyStorage.Clear();
            friendsStatsStorage.Clear();
        }

        // The disconnect event is raised after any clearing, so subscribers see the emptied
        // caches.
        OnDisconnectSucceeded(e);
    }

    private void SocialConnection_ConnectFailed()
    {
        OnConnectFailed();
    }

    private void FriendsArmyStorage_FriendArmyLoaded(FriendArmyReceivedEventArgs e)
    {
        OnFriendArmyLoaded(e);
    }

    private void FriendsStatsStorage_FriendsStatsRefreshed()
    {
        OnFriendsStatsRefreshed();
    }

    private void OnFriendArmyLoaded(FriendArmyReceivedEventArgs e)
    {
        // Copied to a local so that the null check and the invocation see the same delegate.
        var handler = FriendArmyLoaded;
        if (handler != null)
            handler(e);
    }

    private void OnFriendsStatsRefreshed()
    {
        var handler = FriendsStatsRefreshed;
        if (handler != null)
            handler();
    }

    private void OnConnectSucceeded()
    {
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
