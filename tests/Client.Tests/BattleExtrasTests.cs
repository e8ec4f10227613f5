/*
 * Covers two battle features end to end: a VK friend's soldier joining the squad during
 * preparation, and a won story mission that opens a cutscene scene instead of the command center.
 * Both tests start the campaign's current mission with StartCampaignBattle and wait for the
 * preparation phase before they act.
 */
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Server;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.PocketTroopers.Sandbox;
using GameServer;
using Start;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>A friend's soldier as reinforcement and the story cutscenes after a battle (JOBS.md §18.5, §19.6), from the program's start.</summary>
[Collection("Game")]
public class BattleExtrasTests
{
    /// <summary>Starts the campaign's current mission and waits for its preparation phase.</summary>
    private static Battle StartCampaignBattle(GameSession session)
    {
        session.Player.Campaign.InitiateBattle();
        // The null-conditional chain keeps the predicate from throwing while the location is still
        // the base or the battle is not yet set up.
        Assert.True(session.RunUntil(() => (session.Game.CurrentLocation as BattleLocation)?.Battle?.BattleSquadPreparation != null));
        return ((BattleLocation)session.Game.CurrentLocation).Battle;
    }

    [Fact]
    public void AVkFriendsSoldierJoinsTheSquadAsReinforcement()
    {
        // A VK friend with Id 7 is added to the binding's friend list; the friend account's
        // InternalId "7" below ties that account to this entry.
        var friendUser = new VKBindingAndroid.StandInUser { Id = 7, FirstName = "Friendly", LastName = "Helper", AvatarUrl = string.Empty };
        VKBindingAndroid.StandInFriends.Add(friendUser);
        try
        {
            using (var session = new GameSession(account => GameSession.AddSoldier(account, isFighter: true)))
            {
                // The friend is a second registered account on the server with a soldier of its
                // own to lend.
                var friend = NewAccount.Create(new RegisterRequestDTO { DeviceId = "friend", ArmyName = "Friend" }, session.Server.State.Configuration.Config);
                GameSession.AddSoldier(friend);
                friend.Player.SocialConnections = new SocialConnectionsDTO { Vk = new SocialConnectionDTO { InternalId = "7" } };
                session.Server.State.AddAccount(friend);
                var vk = session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Vk);
                var connected = false;
                vk.ConnectSucceeded += () => connected = true;
                // Connecting VK has to succeed before the battle so that the friend can be found.
                vk.Connect();
                Assert.True(session.RunUntil(() => connected));

                var battle = StartCampaignBattle(session);
                Assert.True(battle.PlayerSquad.FriendHelpConsumableAction.MaxCount > 0); // BattleSetupView shows its button by it
                var helpManager = battle.BattleSquadPreparation.FriendsBattleHelpManager;
                FriendsSoldiersHelpReceivedEventArgs offers = null;
                FriendReinforcementArrivedEventArgs arrived = null;
                // Both handlers are attached before LoadFriendsHelp so that events raised during
                // the RunUntil pumps are caught.
                helpManager.FriendsHelpReceived += e => offers = e;
                helpManager.ReinforcementArrived += e => arrived = e;
                helpManager.LoadFriendsHelp();
                Assert.True(session.RunUntil(() => offers != null));
                // Single expects exactly one offer, the one friend linked above.
                var help = offers.FriendsHelp.Single();
                Assert.True(help.CanUseHelp());

                help.UseHelp();

                Assert.True(session.RunUntil(() => arrived != null));
                Assert.Equal(friend.Player.Id, arrived.FriendGameId);
                // Two soldiers are expected: the player's own fighter and the friend's. The
                // server's attacker squad must agree.
                Assert.Equal(2, battle.PlayerSquad.Soldiers.Length);
                Assert.Equal(2, session.Account.Player.BattlePreparingState.BattleInfo.AttackerSquad.Soldiers.Count);
            }
        }
        finally
        {
            // The finally block removes the friend even when an assertion fails, so the entry does
            // not reach the other tests in the collection.
            VKBindingAndroid.StandInFriends.Remove(friendUser);
        }
    }

    [Fact]
    public void WinningTheSpyRescueMissionShowsItsCutsceneInsteadOfGoingHome()
    {
        using (var session = new GameSession(account =>
        {
            // An attack of 10000 lets the single fighter win, and the mission id selects the
            // mission that is expected to end in the cutscene.
            GameSession.AddSoldier(account, isFighter: true).Attack = 10000;
            account.Player.CampaignProgress.MissionId = "CampaignMission_Campaign1A_Mission5_9";
        }))
        {
            var battle = StartCampaignBattle(session);
            var simulated = false;
            battle.SimulationInfoReceived += () => simulated = true;
            battle.ContinueBattle();
            Assert.True(session.RunUntil(() => simulated));
            Assert.Equal(BattleResult.Win, battle.Result.PlayerBattleResult);
            // The presenter is created straight in the scene, and GoToCommandCenter is the call
            // its button would make.
            var presenter = SceneObjects.Create<BattleEndSoldiersResultPresenter>();

            presenter.GoToCommandCenter();

            // The failure message gives the active scene's name.
            Assert.True(session.RunUntil(() => SceneManager.GetActiveScene().name == Scene.CutsceneSpyResque.ToString()), "The scene is " + SceneManager.GetActiveScene().name);
        }
    }
}
