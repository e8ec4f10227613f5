using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using GameServer;
using Start;
using UnityEngine;
using Xunit;

/// <summary>
/// Friends' progress on the campaign map (JOBS.md 23.6) and the leaderboards (21.1), for a player who
/// connects VK from the game's start and whose VK friends Ann (VK id 7) and Bob (8) play armies on the server.
/// </summary>
[Collection("Game")]
public class FriendsTests
{
    private const BindingFlags Fields = BindingFlags.NonPublic | BindingFlags.Instance;

    [Fact]
    public void VkFriendsAppearOnTheMapViewsOfTheirMissionsAndThePlayerOnTheCurrentOne()
    {
        WithVkFriends(session =>
        {
            var current = session.Player.Campaign.CurrentMissionIndex;

            var views = ShowCampaignMap(session);

            // Bob is at the player's mission, Ann two missions further.
            Assert.Equal(2, ShownUsers(views[current]));
            Assert.Equal(1, ShownUsers(views[current + 2]));
            Assert.False(views[current + 1].gameObject.activeSelf);
            Assert.False(views[current + 3].gameObject.activeSelf);
        });
    }

    [Fact]
    public void TheLeaderboardsListTheVkFriendsAndThePlayerByRatingAndTheOtherBoardsTheirArmies()
    {
        WithVkFriends(session =>
        {
            var view = ShowLeaderboards(session);

            Assert.Equal(new[] { "Ann", GameSession.ArmyName, "Bob" }, Armies(view, "table"));
            Assert.Equal(new[] { "Ann", GameSession.ArmyName, "Bob" }, Armies(view, "globalTable"));
            Assert.Contains(GameSession.ArmyName, Armies(view, "rankTable"));
            Assert.Contains(GameSession.ArmyName, Armies(view, "localTable"));
        });
    }

    [Fact]
    public void AnArmyTheServerListsAsAFriendButNotAVkFriendIsLeftOffTheFriendsLeaderboard()
    {
        WithVkFriends(session =>
        {
            // The server's friends are those of the last connect: Cid has since left the player's VK friends.
            AddArmy(session, "Cid", 9, 1, 0);
            SocialAccount.Of(session.Account).Friends["vk"].Add("9");
            var refreshed = false;
            session.Player.SocialConnections.FriendsStatsRefreshed += () => refreshed = true;
            session.Player.SocialConnections.RefreshFriendsStats();
            Assert.True(session.RunUntil(() => refreshed));

            Assert.Equal(new[] { "Ann", GameSession.ArmyName, "Bob" }, Armies(ShowLeaderboards(session), "table"));
        });
    }

    [Fact]
    public void AFacebookFriendJoinsTheVkFriendsOnTheFriendsLeaderboardWhenFacebookConnectsToo()
    {
        var dan = new Facebook.Unity.FB.StandInUser { Id = "20", FirstName = "Dan", LastName = "D", PictureUrl = string.Empty };
        Facebook.Unity.FB.StandInFriends.Add(dan);
        try
        {
            WithVkFriends(session =>
            {
                AddArmy(session, "Dan", 0, 20, 0).SocialConnections = new SocialConnectionsDTO { Facebook = new SocialConnectionDTO { InternalId = dan.Id } };
                var facebook = session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Facebook);
                var refreshed = false;
                session.Player.SocialConnections.FriendsStatsRefreshed += () => refreshed = true;
                // Facebook's SDK logs in on a device only; the device's country (VK's) is the editor's.
                Application.platform = RuntimePlatform.Android;

                facebook.Connect();

                Assert.True(session.RunUntil(() => facebook.IsConnected));
                Application.platform = RuntimePlatform.WindowsEditor;
                session.Player.SocialConnections.RefreshFriendsStats();
                Assert.True(session.RunUntil(() => refreshed));
                Assert.Equal(new[] { "Ann", "Dan", GameSession.ArmyName, "Bob" }, Armies(ShowLeaderboards(session), "table"));
            });
        }
        finally
        {
            Facebook.Unity.FB.StandInFriends.Remove(dan);
        }
    }

    /// <summary>
    /// Starts the game on a device in VK's countries with a rating of 10, adds Ann (rating 30, two missions past
    /// the player's) and Bob (rating 5, at the player's mission), connects VK and waits for the friends' stats the
    /// connect asks for. The VK manager is static, as in a process: each test gets it anew.
    /// </summary>
    private static void WithVkFriends(Action<GameSession> test)
    {
        var ann = new VKBindingAndroid.StandInUser { Id = 7, FirstName = "Ann", LastName = "A", AvatarUrl = string.Empty };
        var bob = new VKBindingAndroid.StandInUser { Id = 8, FirstName = "Bob", LastName = "B", AvatarUrl = string.Empty };
        VKBindingAndroid.StandInFriends.AddRange(new[] { ann, bob });
        try
        {
            using (var session = new GameSession(account => account.Player.GameRating = 10))
            {
                var current = session.Player.Campaign.CurrentMissionIndex;
                AddArmy(session, "Ann", ann.Id, 30, current + 2);
                AddArmy(session, "Bob", bob.Id, 5, current);
                var refreshed = false;
                session.Player.SocialConnections.FriendsStatsRefreshed += () => refreshed = true;

                session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Vk).Connect();

                Assert.True(session.RunUntil(() => refreshed));
                test(session);
            }
        }
        finally
        {
            VKBindingAndroid.StandInFriends.Remove(ann);
            VKBindingAndroid.StandInFriends.Remove(bob);
        }
    }

    private static PlayerDTO AddArmy(GameSession session, string name, int vkId, int rating, int missionIndex)
    {
        var army = NewAccount.Create(new RegisterRequestDTO { DeviceId = name, ArmyName = name }, session.Server.State.Configuration.Config);
        army.Player.GameRating = rating;
        army.Player.CampaignProgress.MissionId = session.Player.Campaign.GetMission(missionIndex).Id;
        army.Player.SocialConnections = new SocialConnectionsDTO { Vk = new SocialConnectionDTO { InternalId = vkId.ToString(CultureInfo.InvariantCulture) } };
        session.Server.State.AddAccount(army);
        return army.Player;
    }

    /// <summary>
    /// The campaign screen's view with a friends' view for each of its first missions (three stacked backgrounds
    /// each), initialized as CampaignPresenter.ShowView does.
    /// </summary>
    private static FriendOnMapView[] ShowCampaignMap(GameSession session)
    {
        var views = Enumerable.Range(0, session.Player.Campaign.CurrentMissionIndex + 4).Select(i =>
        {
            var friends = SceneObjects.Create<FriendOnMapView>();
            var backgrounds = Enumerable.Range(0, 3).Select(b => new GameObject("background").transform).ToArray();
            Array.ForEach(backgrounds, b => b.SetParent(friends.transform));
            typeof(FriendOnMapView).GetField("backgrounds", Fields).SetValue(friends, backgrounds);
            return friends;
        }).ToArray();
        var campaignView = SceneObjects.Create<CampaignView>();
        typeof(CampaignView).GetField("friendsViews", Fields).SetValue(campaignView, views);

        campaignView.Initialize(session.Player.SocialConnections, session.Player.Campaign);

        return views;
    }

    /// <summary>The users a friends' view marks: one shown background each (up to three).</summary>
    private static int ShownUsers(FriendOnMapView view)
    {
        Assert.True(view.gameObject.activeSelf);
        var backgrounds = (Transform[])typeof(FriendOnMapView).GetField("backgrounds", Fields).GetValue(view);
        return backgrounds.Count(b => b.gameObject.activeSelf);
    }

    /// <summary>The leaderboards popup's presenter shown as PopupLeaderboards.Show does, once its friends' rows are in.</summary>
    private static LeaderboardsView ShowLeaderboards(GameSession session)
    {
        var presenter = SceneObjects.Create<LeaderboardsPresenter>(2);
        var view = (LeaderboardsView)typeof(LeaderboardsPresenter).GetField("leaderboardsView", Fields).GetValue(presenter);

        presenter.Show();

        Assert.True(session.RunUntil(() => Armies(view, "table").Any()));
        return view;
    }

    /// <summary>The armies of the rows of one of the view's tables, in order.</summary>
    private static string[] Armies(LeaderboardsView view, string table)
    {
        var rows = ((UITable)typeof(LeaderboardsView).GetField(table, Fields).GetValue(view)).GetComponentsInChildren<LeaderboardItemView>();
        return rows.OrderBy(row => row.Position).Select(row => row.PlayerStats.PlayerName).ToArray();
    }
}
