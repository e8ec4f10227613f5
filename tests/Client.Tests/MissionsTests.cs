/*
 * Checks the battle map's missions end to end. It starts campaign, farm, boss, ladder and VIP
 * battles and PvP raids, and it covers rewards, rerolls, timers and leaderboards against the
 * server state that GameSession creates. Tests that fight pass a delegate that edits the server
 * account before startup; it usually adds a fighting soldier, so a squad exists to send into
 * battle. After starting a battle, a test waits with AssertInBattle until the client holds the
 * server's battle in the mission scene. To win a battle, it waits with FightWave until the
 * simulation is received. The arena and farm tests depend on server timers, so some waits use the
 * real clock.
 */
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using GameServer;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs of the battle map's missions (JOBS.md §11 to §16), from the program's start.</summary>
[Collection("Game")]
public class MissionsTests
{
    /// <summary>
    /// The default account starts at the first of the campaign's 12 missions, so the map's current
    /// mission is the first one by name.
    /// </summary>
    [Fact]
    public void TheCampaignMapShowsTheCurrentMission()
    {
        using (var session = new GameSession())
        {
            var campaign = session.Player.Campaign;

            // The counts and names come from the server's mission config, so they change if that
            // config changes.
            Assert.Equal(12, campaign.MissionsCount);
            Assert.Equal(0, campaign.CurrentMissionIndex);
            Assert.Equal("CampaignMission_Campaign1A_Mission1_1", campaign.CurrentMissionName);
        }
    }

    [Fact]
    public void StartingTheCampaignMissionLoadsItsBattle()
    {
        // AddSoldier with isFighter gives the account a squad member, which the battle start
        // needs.
        using (var session = new GameSession(account => GameSession.AddSoldier(account, isFighter: true)))
        {
            session.Player.Campaign.InitiateBattle();

            // The campaign battle is expected in the shared mission scene, with the server's
            // battle type and mission id.
            AssertInBattle(session, BattleType.Campaign, "CampaignMission_Campaign1A_Mission1_1");
        }
    }

    [Fact]
    public void WinningTheCampaignMissionShowsTheNextAddsItsRatingAndCountsForTheBoss()
    {
        // An attack of 10000 lets the single soldier win the wave, so the mission counts as won.
        using (var session = new GameSession(account => GameSession.AddSoldier(account, isFighter: true).Attack = 10000))
        {
            var campaign = session.Player.Campaign;
            var rating = session.Player.GameRating;

            campaign.InitiateBattle();
            FightWave(session);

            // A won mission moves the map from index 0 to index 1.
            Assert.True(session.RunUntil(() => campaign.CurrentMissionIndex == 1));
            // The rating must grow by exactly the first campaign mission's GameRating reward from
            // the server config.
            Assert.Equal(rating + MissionRoutes.Config.Campaign[0].Reward.GameRating, session.Player.GameRating);
            // A campaign win is expected to count toward the boss, which gives one win after the
            // boss.
            Assert.Equal(1, session.Player.Bosses.WinsCountAfterBoss);
        }
    }

    [Fact]
    public void StartingAFarmMissionLoadsItsBattle()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account, isFighter: true)))
        {
            var farm = session.Player.Farm;
            // A fresh account has both farm missions ready, so either one can be selected.
            Assert.Equal(2, farm.ReadyMissionsCount);

            farm.SelectMission("FarmMission_Depot");
            farm.InitiateBattle();

            // The farm battle is checked like the campaign one, with the Farm battle type.
            AssertInBattle(session, BattleType.Farm, "FarmMission_Depot");
        }
    }

    [Fact]
    public void StartingABossBattleLoadsIt()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account, isFighter: true)))
        {
            var bosses = session.Player.Bosses;
            // Single asserts that the server offers exactly one boss.
            var boss = bosses.GetBosses().Single();

            bosses.SelectOpponent(boss.Mission.Id);
            bosses.InitiateBattle();

            // The boss battle is expected under the Bosses battle type and its warlord mission.
            AssertInBattle(session, BattleType.Bosses, "BossMission_Warlord");
        }
    }

    [Fact]
    public void StartingALadderBattleLoadsIt()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account, isFighter: true)))
        {
            var ladder = session.Player.Ladder;
            // Single asserts that the server offers exactly one ladder.
            var opponent = ladder.GetLadders().Single();

            ladder.SelectMission(opponent.Id);
            ladder.InitiateBattle();

            // The ladder battle is expected under the Ladder battle type and the first ladder's
            // mission.
            AssertInBattle(session, BattleType.Ladder, "LadderMission_Ladder1");
        }
    }

    [Fact]
    public void TheBattleMapScanFindsPvpOpponents()
    {
        using (var session = new GameSession())
        {
            // The opponent is a second account added directly to the server's state, so the scan
            // has someone to find.
            AddOpponent(session, "Red Army");
            var arena = session.Player.Arena;

            // Scanning sends a request, so the opponents arrive only after frames are pumped.
            arena.GetBattleOpponents();

            Assert.True(session.RunUntil(() => arena.ActiveOpponents.Any()));
            // Single asserts that the only opponent offered is the added account.
            Assert.Equal("Red Army", arena.ActiveOpponents.Single().RaidOpponentData.Name);
        }
    }

    [Fact]
    public void NewPvpOpponentsComeWhenTheCountdownEnds()
    {
        // The raid countdown on the server account is started at one second, so new opponents come
        // due shortly after startup.
        using (var session = new GameSession(account => account.Player.RaidProgress.Timer.Start(System.TimeSpan.FromSeconds(1))))
        {
            AddOpponent(session, "Red Army");
            var arena = session.Player.Arena;
            // No opponents are offered while the countdown is still running.
            Assert.Empty(arena.ActiveOpponents);

            // The countdown runs on the real clock, and the client asks 5 seconds after its end.
            System.Threading.Thread.Sleep(System.TimeSpan.FromSeconds(6.5));
            // After the sleep, frames are pumped so that the client notices the ended countdown
            // and asks the server.
            Assert.True(session.RunUntil(() => arena.ActiveOpponents.Any()));
            Assert.Equal("Red Army", arena.ActiveOpponents.Single().RaidOpponentData.Name);
        }
    }

    [Fact]
    public void RerollingAPvpOpponentBringsAnother()
    {
        using (var session = new GameSession())
        {
            // The server holds one more opponent than the arena offers, so a reroll has a new one
            // to bring.
            var arena = ReceiveOpponentsWithOneToSpare(session);
            var first = arena.ActiveOpponents.First().RaidOpponentData.Id;

            arena.SelectOpponent(first);
            arena.RerollRaidOpponent(first);

            // The helper names armies 0 to RaidOpponentsCount, so the one not offered at first
            // carries that count; with a count of 3, "Army 3" is expected to appear.
            Assert.True(session.RunUntil(() => arena.ActiveOpponents.Any(o => o.RaidOpponentData.Name == "Army " + MissionRoutes.RaidOpponentsCount)));
            Assert.DoesNotContain(arena.ActiveOpponents, o => o.RaidOpponentData.Id == first);
        }
    }

    [Fact]
    public void RerollingAnOpponentOtherThanTheSelectedOneKeepsTheSelection()
    {
        using (var session = new GameSession())
        {
            var arena = ReceiveOpponentsWithOneToSpare(session);
            // Two different opponents are taken, so the selection and the reroll never touch the
            // same one.
            var selected = arena.ActiveOpponents[0].RaidOpponentData.Id;
            var rerolled = arena.ActiveOpponents[1].RaidOpponentData.Id;

            arena.SelectOpponent(selected);
            arena.RerollRaidOpponent(rerolled);

            // The wait ends once the rerolled opponent is gone; then the selection must be
            // unchanged and still offered.
            Assert.True(session.RunUntil(() => arena.ActiveOpponents.All(o => o.RaidOpponentData.Id != rerolled)));
            Assert.Equal(selected, arena.SelectedOpponent.RaidOpponentData.Id);
            Assert.Contains(arena.ActiveOpponents, o => o.RaidOpponentData.Id == selected);
        }
    }

    [Fact]
    public void AttackingAPvpOpponentLoadsTheRaid()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account, isFighter: true)))
        {
            AddOpponent(session, "Red Army");
            var arena = session.Player.Arena;
            arena.GetBattleOpponents();
            Assert.True(session.RunUntil(() => arena.ActiveOpponents.Any()));

            var opponent = arena.ActiveOpponents.Single();
            opponent.BattleLocation = OpponentSelectionLocation.Paris.ToBattleLocationName(); // as the map's PvP button does
            // Selecting the opponent by id comes before InitiateBattle, which fights the selected
            // one.
            arena.SelectOpponent(opponent.RaidOpponentData.Id);
            arena.InitiateBattle();

            // A raid is fought at once: the client plays its log in the opponent's location.
            Assert.True(session.RunUntil(() => (session.Game.CurrentLocation as BattleLocation)?.Battle != null
                && SceneManager.GetActiveScene().name == opponent.BattleLocation.ToScene().ToString()), "The game is at " + session.Game.CurrentLocation);
            // The raid's opponent squad must have as many soldiers as the opponent data the server
            // sent.
            Assert.Equal(opponent.RaidOpponentData.Soldiers.Count, ((BattleLocation)session.Game.CurrentLocation).Battle.OpponentSquad.Soldiers.Count());
        }
    }

    [Fact]
    public void StartingAVipCampaignMissionLoadsItsBattle()
    {
        using (var session = new GameSession(account =>
        {
            GameSession.AddSoldier(account, isFighter: true);
            // Putting the account at a late campaign mission makes the VIP campaign chain's first
            // stage current.
            account.Player.CampaignProgress.MissionId = "CampaignMission_Campaign1A_Mission11_21";
        }))
        {
            var chain = session.Player.VipCampaignChain;
            var mission = chain.CurrentStage.Missions.First();
            // The first VIP stage is the current one at this point of the campaign.
            Assert.Equal("VipCampaign1_Stage1", chain.CurrentStage.Id);

            chain.SelectMission(mission.Id);
            chain.InitiateBattle();

            // The expected mission id comes from the stage mission's summary, not from a fixed
            // string.
            AssertInBattle(session, BattleType.VipCampaign, mission.MissionSummary.Id);
        }
    }

    [Fact]
    public void ALaddersLeaderboardListsItsPlayers()
    {
        using (var session = new GameSession())
        {
            // The board stays null until LeaderboardsLoaded fires, which is what the wait below
            // polls.
            LadderLeaderboardsData board = null;
            var ladder = session.Player.Ladder.GetLadders().Single();
            ladder.LeaderboardsLoaded += data => board = data;

            ladder.RequestLeaderboard();

            Assert.True(session.RunUntil(() => board != null));
            // The session's own army is the only player on the board, and the server's board has
            // three award groups.
            Assert.Equal(GameSession.ArmyName, board.Leaderboard.Single().PlayerName);
            Assert.Equal(3, board.DistributedLadderAwardedGroups.Count());
        }
    }

    [Fact]
    public void CollectingAWonVipStagesRewardPaysIt()
    {
        using (var session = new GameSession(account =>
        {
            GameSession.AddSoldier(account, isFighter: true).Attack = 10000;
            account.Player.CampaignProgress.MissionId = "CampaignMission_Campaign1A_Mission11_21";
            // Opening the VIP campaigns and marking the first mission done leaves the stage's last
            // mission as the win that completes it.
            MissionRoutes.OpenVipCampaigns(account.Player.VipCampaignProgress);
            account.Player.VipCampaignProgress.VipCampaigns[0].Stages[0].Missions[0].IsCompleted = true;
        }))
        {
            var chain = session.Player.VipCampaignChain;
            // Selecting the stage's last mission aims the battle at the mission still open.
            chain.SelectMission(chain.CurrentStage.Missions.Last().Id);
            chain.InitiateBattle();
            FightWave(session);
            // The stage counts as completed once the server sets its CompletedAt time.
            Assert.True(session.RunUntil(() => chain.Campaigns.Single().Stages[0].CompletedAt.HasValue));
            var stage = chain.Campaigns.Single().Stages[0];
            // The cash is read only after the stage is completed, so the comparison measures the
            // collected reward and nothing else.
            var cash = session.Player.Resources.Money.Virtual;

            stage.CollectReward();

            Assert.True(session.RunUntil(() => stage.IsRewardCollected));
            // The stage's reward adds 500 to the virtual money.
            Assert.Equal(cash + 500, session.Player.Resources.Money.Virtual);
        }
    }

    [Fact]
    public void WhenTheNextFarmMissionIsDueTheServersMissionsReplaceAnOldCopy()
    {
        // The farm timer is set to two seconds, so the client fetches the farm missions again soon
        // after startup.
        using (var session = new GameSession(account => account.Player.FarmProgress.Timer.Start(System.TimeSpan.FromSeconds(2))))
        {
            var farm = session.Player.Farm;
            // An older copy of the farm's missions, with one of them.
            session.Game.MissionStorageContainer.FarmSummaryStorage.StoreConfiguration(
                new MissionsSource<MissionSummaryDTO>(0, MissionRoutes.Config.Farm.Take(1).ToList()));
            // The older stored copy leaves one ready mission until the server's copy replaces it.
            Assert.Equal(1, farm.ReadyMissionsCount);

            // The 10-second timeout leaves room for the real-clock timer and the request that
            // follows it.
            Assert.True(session.RunUntil(() => farm.ReadyMissionsCount == 2, 10f));
            Assert.NotNull(farm.GetMission("FarmMission_Depot"));
        }
    }

    [Fact]
    public void ALadderOpponentsBriefingHasTheServersLadder()
    {
        using (var session = new GameSession())
        {
            var config = MissionRoutes.Config.Ladders.Single();
            var opponent = session.Player.Ladder.GetLadders().Single();

            // What LadderMissionBriefingPresenter.ShowView and its view read.
            Assert.True(opponent.IsActive && session.Player.Rank >= opponent.RequiredStartRank);
            // Each field must match the server's single ladder config, so the briefing shows the
            // server's ladder.
            Assert.Equal(config.LadderId, opponent.Id);
            Assert.Equal(config.Level, opponent.Level);
            // The enemy count is compared across a list and an array, since the config and the
            // model hold them differently.
            Assert.Equal(config.Mission.Enemies.Count, opponent.Mission.Enemies.Length);
            Assert.NotNull(opponent.Mission.Reward);
        }
    }

    [Fact]
    public void TheVipCampaignMapOpensOnTheCurrentCampaignWithItsBonusOnOffer()
    {
        using (var session = new GameSession(account =>
        {
            account.Player.CampaignProgress.MissionId = "CampaignMission_Campaign1A_Mission11_21";
            MissionRoutes.OpenVipCampaigns(account.Player.VipCampaignProgress);
        }))
        {
            var chain = session.Player.VipCampaignChain;

            // What VipCampaignPresenter.SetupView, the selector and the optional reward's check read.
            Assert.Equal(MissionRoutes.Config.VipCampaigns.Count, chain.Count);
            // The campaign at the current index must be the same object as CurrentCampaign, so the
            // selector and the map agree.
            var selected = chain.Campaigns[chain.CurrentCampaignIndex];
            Assert.Same(chain.CurrentCampaign, selected);
            // No stage is late, and the bonus reward is still on offer for a freshly opened
            // campaign.
            Assert.Null(selected.GetFirstStageLateToComplete());
            Assert.True(selected.IsBonusRewardAvailable);
        }
    }

    /// <summary>One more opponent on the server than the arena offers at once, so a reroll has one to bring.</summary>
    private static Arena ReceiveOpponentsWithOneToSpare(GameSession session)
    {
        // The bound RaidOpponentsCount + 1 adds one opponent beyond what the arena offers at once.
        for (var i = 0; i < MissionRoutes.RaidOpponentsCount + 1; i++)
        {
            AddOpponent(session, "Army " + i);
        }

        var arena = session.Player.Arena;
        arena.GetBattleOpponents();
        // The helper returns as soon as the first offer arrives; callers take the offered
        // opponents from it.
        Assert.True(session.RunUntil(() => arena.ActiveOpponents.Any()));
        return arena;
    }

    /// <summary>Another player on the server, with one soldier in the squad.</summary>
    private static void AddOpponent(GameSession session, string name)
    {
        // Each opponent gets a new GUID device id in the "N" format (32 digits, no hyphens), so
        // accounts never collide, and it is built with the server's own configuration.
        var opponent = NewAccount.Create(new RegisterRequestDTO { DeviceId = System.Guid.NewGuid().ToString("N"), ArmyName = name }, session.Server.State.Configuration.Config);
        GameSession.AddSoldier(opponent, isFighter: true);
        // Adding the account to the server's state makes it visible to the server's opponent
        // searches.
        session.Server.State.AddAccount(opponent);
    }

    /// <summary>Fights the started battle's wave as the battle location's preparation hands it on; returns the battle.</summary>
    internal static Battle FightWave(GameSession session)
    {
        // The wait ends when the battle location has reached squad preparation, which
        // ContinueBattle needs.
        Assert.True(session.RunUntil(() => (session.Game.CurrentLocation as BattleLocation)?.Battle?.BattleSquadPreparation != null));
        var battle = ((BattleLocation)session.Game.CurrentLocation).Battle;
        var simulated = false;
        // The handler is attached before ContinueBattle, so a simulation that arrives in the same
        // step is not missed.
        battle.SimulationInfoReceived += () => simulated = true;
        battle.ContinueBattle();
        Assert.True(session.RunUntil(() => simulated));
        return battle;
    }

    /// <summary>The client has the server's battle, and its first wave is ready in the battle's location.</summary>
    private static void AssertInBattle(GameSession session, BattleType battleType, string missionId)
    {
        // Every mission type checked here is expected in the one scene named by
        // MissionRoutes.MissionLocation.
        var scene = MissionRoutes.MissionLocation.ToString();
        Assert.True(session.RunUntil(() => (session.Game.CurrentLocation as BattleLocation)?.Battle != null && SceneManager.GetActiveScene().name == scene), "The game is at " + session.Game.CurrentLocation + " in " + SceneManager.GetActiveScene().name);
        // The battle type and mission id are read from the player's preparing state, which holds
        // the server's answer.
        var data = session.Player.BattlePreparingStateData;
        Assert.Equal(battleType, data.BattleType);
        Assert.Equal(missionId, data.MissionId);
        var battle = ((BattleLocation)session.Game.CurrentLocation).Battle;
        // A battle that has just been loaded stands at wave 1.
        Assert.Equal(1, battle.CurrentWave);
        // The client's opponent squad must match the defender squad that the server's battle info
        // sent.
        Assert.Equal(data.BattleInfo.DefenderSquad.Soldiers.Count, battle.OpponentSquad.Soldiers.Count());
    }
}
