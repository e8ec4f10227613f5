/*
 * Checks the leaderboards, a friend's army and the VK and Google Play connections against the
 * session's server. Other armies are made with NewAccount.Create and added straight to the server
 * state; then the player's social connection objects are driven and the session is run until their
 * events fire. Server traffic is checked by counting the lines raised through the server's Logged
 * event, and the VK binding's login state is read directly. AddVkArmy and ConnectAndChoose set up
 * the case where the VK user already belongs to another army.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Jobs of the leaderboards and the social networks (JOBS.md 1.3, 1.4, §21, §23), from the program's start.</summary>
[Collection("Game")]
public class SocialTests
{
    [Fact]
    public void TheLeaderboardsRankThePlayersByRating()
    {
        using (var session = new GameSession(account => account.Player.GameRating = 10))
        {
            // The rival is built from a register request with the server's config and added to its
            // state directly, with no client of its own.
            var rival = NewAccount.Create(new RegisterRequestDTO { DeviceId = "rival", ArmyName = "Rival" }, session.Server.State.Configuration.Config);
            rival.Player.GameRating = 20;
            session.Server.State.AddAccount(rival);
            var storage = session.Game.LeaderboardsStorage;
            var updated = false;
            storage.Updated += () => updated = true;

            storage.Update();

            Assert.True(session.RunUntil(() => updated));
            // Ranked by rating, the rival's 20 comes before the player's 10.
            Assert.Equal(new[] { "Rival", session.Player.Name.Value }, storage.LeaderboardsData.GlobalLeaderboard.Select(s => s.PlayerName));
        }
    }

    [Fact]
    public void AFriendsArmyIsShownFromTheLeaderboard()
    {
        using (var session = new GameSession())
        {
            var friend = NewAccount.Create(new RegisterRequestDTO { DeviceId = "friend", ArmyName = "Friend" }, session.Server.State.Configuration.Config);
            GameSession.AddSoldier(friend);
            // The friend gets two soldiers, which is the count the loaded army must show.
            GameSession.AddSoldier(friend);
            session.Server.State.AddAccount(friend);
            FriendArmyReceivedEventArgs loaded = null;
            session.Player.SocialConnections.FriendArmyLoaded += e => loaded = e;

            session.Player.SocialConnections.LoadFriendArmy(friend.Player.Id);

            Assert.True(session.RunUntil(() => loaded != null));
            Assert.Equal(2, loaded.Soldiers.Length);
        }
    }

    [Fact]
    public void ConnectingVkBindsTheTestUserAndPaysTheFirstConnectReward()
    {
        using (var session = new GameSession())
        {
            var connections = session.Player.SocialConnections;
            var vk = connections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Vk);
            // The balance is read before connecting so the reward can be checked exactly.
            var money = session.Player.Resources.Money;
            var connected = false;
            vk.ConnectSucceeded += () => connected = true;

            vk.Connect();

            Assert.True(session.RunUntil(() => connected));
            Assert.Equal(money + vk.FirstConnectReward, session.Player.Resources.Money);
            // The server stores the VK user's id as text on the player's account.
            Assert.Equal(VKBindingAndroid.StandInTestUser.Id.ToString(), session.Account.Player.SocialConnections.Vk.InternalId);
        }
    }

    [Fact]
    public void AnArmyConnectedToVkLogsInAgainWithVk()
    {
        using (var session = new GameSession())
        {
            session.CommonPopups();
            var vk = session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Vk);
            var connected = false;
            vk.ConnectSucceeded += () => connected = true;
            vk.Connect();
            Assert.True(session.RunUntil(() => connected));
            var vkLogins = 0;
            // The handler is attached after the first connect, so only logins from the refresh are
            // counted.
            session.Server.Logged += line => vkLogins += line.Contains("/api/account/vk/login -> 200") ? 1 : 0;

            // As after an expired token (1.5): the re-login picks the connected network.
            session.Game.RefreshState();

            // The refresh runs a full start again, hence the longer start timeout; exactly one VK
            // login must reach the base.
            Assert.True(session.RunUntil(() => vkLogins == 1 && session.Game.CurrentLocation is MilitaryBaseLocation, GameSession.StartTimeoutSeconds));
            // Disconnecting also logs out of VK, so no VK login is left for the tests that run
            // after this one.
            vk.Disconnect();
        }
    }

    [Fact]
    public void ConnectingGooglePlayBindsItsUserAndTheReloginUsesIt()
    {
        using (var session = new GameSession())
        {
            session.CommonPopups();
            var google = session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.GooglePlay);
            var connected = false;
            google.ConnectSucceeded += () => connected = true;

            // On a device, as Play Games runs: the sign-in asks for the accounts permission; logged out (23.3), it signs in again.
            Application.platform = RuntimePlatform.Android;
            google.Connect();
            Assert.True(session.RunUntil(() => connected));
            google.Disconnect();
            // The flag is cleared so the wait below needs a second successful connect.
            connected = false;
            google.Connect();

            Assert.True(session.RunUntil(() => connected));
            // The server stores the Play Games user id for the player.
            Assert.Equal(GooglePlayGames.PlayGamesPlatform.StandInUserId, session.Account.Player.SocialConnections.Google.InternalId);
            var googleLogins = 0;
            session.Server.Logged += line => googleLogins += line.Contains("/api/account/google/login -> 200") ? 1 : 0;
            session.Game.RefreshState();
            Assert.True(session.RunUntil(() => googleLogins == 1 && session.Game.CurrentLocation is MilitaryBaseLocation, GameSession.StartTimeoutSeconds));
            google.Disconnect();
        }
    }

    [Fact]
    public void AVkAccountOfAnotherArmyIsNotConnectedWithoutARelink()
    {
        using (var session = new GameSession())
        {
            var other = AddVkArmy(session);
            var vk = session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Vk);
            var money = session.Player.Resources.Money;
            var connected = false;
            vk.ConnectSucceeded += () => connected = true;

            vk.Connect();

            // The connect must not succeed within 2 seconds while another army owns the VK user.
            Assert.False(session.RunUntil(() => connected, 2f));
            Assert.Equal(money, session.Player.Resources.Money);
            // Neither army's binding changes and no reward is paid.
            Assert.Null(session.Account.Player.SocialConnections.Vk);
            Assert.NotNull(other.Player.SocialConnections.Vk);
        }
    }

    [Fact]
    public void AVkAccountOfAnotherArmyIsRelinkedToThisArmyWhenThePlayerChoosesRelink()
    {
        using (var session = new GameSession())
        {
            var other = AddVkArmy(session);
            var vk = session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Vk);
            var connected = false;
            vk.ConnectSucceeded += () => connected = true;

            ConnectAndChoose(session, vk, "option2View");

            Assert.True(session.RunUntil(() => connected));
            Assert.True(vk.IsConnected);
            Assert.Equal(VKBindingAndroid.StandInTestUser.Id.ToString(), session.Account.Player.SocialConnections.Vk.InternalId);
            // Relinking takes the VK binding away from the other army.
            Assert.Null(other.Player.SocialConnections.Vk);
        }
    }

    [Fact]
    public void AfterSwitchingToTheVkArmyANewStartWithTheVkSessionOpenPlaysThatArmy()
    {
        using (var session = new GameSession())
        {
            AddVkArmy(session);
            var vk = session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Vk);
            ConnectAndChoose(session, vk, "option1View");
            // Switching replaces the played army with the one named Other.
            Assert.True(session.RunUntil(() => session.Player.Name.Value == "Other"));

            // After the restart the open VK session logs into Other rather than the first army.
            session.Restart();

            Assert.Equal("Other", session.Player.Name.Value);
        }
    }

    [Fact]
    public void DisconnectingVkLogsOutOfIt()
    {
        using (var session = new GameSession())
        {
            var vk = session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Vk);
            var connected = false;
            var disconnected = false;
            vk.ConnectSucceeded += () => connected = true;
            vk.DisconnectSucceeded += e => disconnected = true;
            vk.Connect();
            Assert.True(session.RunUntil(() => connected));

            vk.Disconnect();

            // Disconnect is checked with no RunUntil, so its event has already fired by the time
            // the call returns.
            Assert.True(disconnected);
            Assert.False(VKBindingAndroid.IsLoggedIn());
            Assert.False(vk.IsConnected);
        }
    }

    /// <summary>Adds an army named Other, connected to the VK test user.</summary>
    private static Account AddVkArmy(GameSession session)
    {
        var other = NewAccount.Create(new RegisterRequestDTO { DeviceId = "other", ArmyName = "Other" }, session.Server.State.Configuration.Config);
        // The binding uses the same VK user id the connect will bring, so the server finds the
        // user taken.
        other.Player.SocialConnections.Vk = new SocialConnectionDTO { InternalId = VKBindingAndroid.StandInTestUser.Id.ToString(), Groups = new List<string>() };
        session.Server.State.AddAccount(other);
        return other;
    }

    /// <summary>Connects VK, which another army owns, and picks an option of the popup that asks what to do (1 Switch or Skip, 2 Relink).</summary>
    private static void ConnectAndChoose(GameSession session, SocialConnection vk, string optionView)
    {
        // The manager is opened before connecting so the popup asking what to do can show.
        var popup = session.OpenPopupManager<PopupOptionSelection>();
        vk.Connect();
        Assert.True(session.RunUntil(() => popup.IsActive));
        // The chosen option view's button is clicked.
        GameSession.Click(GameSession.Field<Component>(GameSession.Field<PopupOptionView>(popup, optionView), "button"));
    }
}
