/*
 * Caches leaderboards fetched from the player component and reloads them only when marked stale.
 * The stale flag starts set and is set again by a login or by a battle log from any of the given
 * launchers. Update then either fetches or just raises Updated with the cached data. The friends
 * board is rebuilt from social connections on every read of LeaderboardsData and on social connect
 * or disconnect, so it is never kept stale between reads.
 */
using System;
using System.Collections.Generic;

public class LeaderboardsStorage
{
    private readonly IPlayerComponent playerComponent;
    private readonly Player player;
    private LeaderboardsData leaderboardsData;
    private bool needLoad = true;

    public LeaderboardsStorage(
        IEnumerable<IBattleLauncher> battleLaunchers,
        IPlayerComponent playerComponent,
        AuthorizationController authorizationController,
        Player player)
    {
        this.playerComponent = playerComponent;
        this.player = player;

        foreach (var battleLauncher in battleLaunchers)
        {
            battleLauncher.BattleLogReceived += BattleLauncher_BattleLogReceived;
        }

        LeaderboardsData = new LeaderboardsData();
        authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        player.SocialConnections.ConnectSucceeded += SocialConnections_ConnectSucceeded;
        player.SocialConnections.DisconnectSucceeded += SocialConnections_DisconnectSucceeded;
    }

    public event Action Updated;

    public LeaderboardsData LeaderboardsData
    {
        get
        {
            // Reading the property rebuilds and re-sorts the friends board each time.
            leaderboardsData.FriendsLeaderboard = GetFriendsLeaderboard();
            return leaderboardsData;
        }

        private set
        {
            leaderboardsData = value;
        }
    }

    public void Update()
    {
        if (needLoad)
        {
            var operation = playerComponent.GetLeaderboards();
            operation.Succeeded += PlayerComponent_GetLeaderboardsSucceeded;
            operation.Send();
        }
        else
        {
            OnUpdated();
        }
    }

    private PlayerStats CreatePlayerStats()
    {
        return new PlayerStats(player.Id, player.Name.Value, player.SocialConnections.SocialIdentity)
        {
            BattlesWon = player.BattlesWon,
            CampaignMissionId = player.Campaign.CurrentMissionId,
            Country = player.Country,
            GameRating = player.GameRating
        };
    }

    private void PlayerComponent_GetLeaderboardsSucceeded(LeaderboardsReceivedEventArgs e)
    {
        leaderboardsData.GlobalLeaderboard = e.GlobalLeaderboard;
        leaderboardsData.RankLeaderboard = e.RankLeaderboard;
        leaderboardsData.LocalLeaderboard = e.LocalLeaderboard;
        leaderboardsData.FriendsLeaderboard = GetFriendsLeaderboard();
        // The flag is cleared only on success, so until a reply succeeds every Update sends a new
        // request.
        needLoad = false;
        OnUpdated();
    }

    private IEnumerable<PlayerStats> GetFriendsLeaderboard()
    {
        var friendsLeaderboard = new List<PlayerStats>(player.SocialConnections.GetFriendsStats());
        // The player's own entry joins the friends board only when a social network is connected.
        if (player.SocialConnections.HasConnectedSocialNetworks)
        {
            var self = CreatePlayerStats();
            friendsLeaderboard.Add(self);
        }

        // Negating CompareTo sorts by rating from highest to lowest: ratings 900 and 1200 end up
        // as 1200 then 900. List.Sort is unstable, so players with equal ratings may appear in any
        // order.
        friendsLeaderboard.Sort(
            (stats1, stats2) => -1 * stats1.GameRating.CompareTo(stats2.GameRating)
        );

        return friendsLeaderboard;
    }

    private void BattleLauncher_BattleLogReceived(BattleLogReceivedEventArgs e)
    {
        // Any battle result may change ratings, so the next Update refetches.
        needLoad = true;
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        needLoad = true;
    }

    private void SocialConnections_ConnectSucceeded()
    {
        leaderboardsData.FriendsLeaderboard = GetFriendsLeaderboard();
        OnUpdated();
    }

    private void SocialConnections_DisconnectSucceeded(EventArgs e)
    {
        leaderboardsData.FriendsLeaderboard = GetFriendsLeaderboard();
        OnUpdated();
    }

    private void OnUpdated()
    {
        var handler = Updated;

        if (handler != null)
        {
            handler();
        }
    }
}
