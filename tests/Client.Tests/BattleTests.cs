/*
 * Exercises battles against the in-process server: battle reports and defense rewards, revenge on
 * a registered attacker, leaving a battle, the preparation consumables, and the replay of a
 * reported battle. The consumables covered are an air strike and its refill, plus healing and
 * reanimation between waves. Helpers write attacker accounts and reports straight into the server
 * state, start a campaign battle and wait for its preparation, or fight the first of two waves.
 * Each test then acts through the client's BattleHistory, Battle or BattleSquadPreparation, and
 * waits with RunUntil until the server's answer reaches the account, the client, or both.
 */
using System;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using GameServer;
using Xunit;

/// <summary>Jobs of the battles: preparation and waves, results, battle reports and revenge (JOBS.md §18, §19, §20), from the program's start.</summary>
[Collection("Game")]
public class BattleTests
{
    /// <summary>Seeds an attack on the account's base by another registered account, with a defense reward of 25 gold.</summary>
    private static Account AddAttacker(GameSession session, Account attacked)
    {
        // The attacker is a new account with a fixed device id and the army name "Raiders". It
        // gets one fighter and is registered on the server, so lookups by its Player.Id find it.
        var attacker = NewAccount.Create(new RegisterRequestDTO { DeviceId = "attacker-device", ArmyName = "Raiders" }, session.Server.State.Configuration.Config);
        AddFighter(attacker);
        session.Server.State.AddAccount(attacker);
        return attacker;
    }

    private static SoldierDTO AddFighter(Account account)
    {
        return GameSession.AddSoldier(account, isFighter: true);
    }

    /// <summary>Fights the first wave of a two-wave campaign battle and prepares the second, as the visualizer does after the playback.</summary>
    private static BattleSquadPreparation FightFirstOfTwoWaves(GameSession session)
    {
        var battle = StartCampaignBattle(session);
        // WavesCount is set to 2 on the server's state after the battle starts, so the first wave
        // is not the last and PrepareNextBattle has a second wave to set up.
        session.Account.Player.BattlePreparingState.WavesCount = 2;
        var simulated = false;
        battle.SimulationInfoReceived += () => simulated = true;
        battle.ContinueBattle();
        Assert.True(session.RunUntil(() => simulated));
        // PrepareNextBattle is called directly, in place of the visualizer after the playback.
        battle.PrepareNextBattle();
        return battle.BattleSquadPreparation;
    }

    private static void AddReport(Account account, string opponentId)
    {
        // The report goes straight into the server's list as "battle1", a win with a defense
        // reward of 25 gold and no cash. Later tests refer to it by that id.
        BattleRoutes.Reports(account).Add(new BattleReport { BattleId = "battle1", OpponentId = opponentId, OpponentName = "Raiders", Result = BattleResult.Win, BattleDate = DateTime.UtcNow, DefenseReward = new Money(25, 0) });
    }

    [Fact]
    public void BattleReportsAreListed()
    {
        using (var session = new GameSession(account => AddReport(account, "someone")))
        {
            var history = session.Game.BattleHistory;
            // LoadHistory sends the request, and IsHistoryUpToDate turns true once the answer has
            // arrived.
            history.LoadHistory();

            Assert.True(session.RunUntil(() => history.IsHistoryUpToDate));
            var report = history.BattleReports.Single();
            Assert.Equal("Raiders", report.OpponentName);
            // The seeded report is not counted as a new attack.
            Assert.Equal(0, history.NewAttacksCount);

            // The reports popup's presenter, as PopupBattleReports.Show sets it up: the row shows the 25 gold.
            var presenter = Start.SceneObjects.Create<BattleReportsPresenter>(3);
            presenter.SetupReports();
            // The 25 in the row's reward label is the seeded report's gold reward.
            var rewards = GameSession.Field<UITable>(GameSession.Field<BattleReportsView>(presenter, "view"), "rewardsTable");
            Assert.Equal("25", GameSession.Field<UILabel>(rewards.GetComponentInChildren<BattleReportItemView>(), "rewardLabel").text);
        }
    }

    [Fact]
    public void CollectingADefenseRewardAddsItsGold()
    {
        using (var session = new GameSession(account => AddReport(account, "someone")))
        {
            var history = session.Game.BattleHistory;
            history.LoadHistory();
            Assert.True(session.RunUntil(() => history.IsHistoryUpToDate));
            // Gold is read from the server's account, where the reward is paid first.
            var gold = session.Account.Player.Money.Real;

            history.CollectDefenseReward("battle1");

            Assert.True(session.RunUntil(() => BattleRoutes.Reports(session.Account).Single().IsRewardCollected));
            // For example, 100 gold becomes 125 once the report is marked as collected.
            Assert.Equal(gold + 25, session.Account.Player.Money.Real);
            // This wait's result is not checked; the next assertion checks that the client's gold
            // caught up.
            session.RunUntil(() => session.Player.Resources.Money.Real == gold + 25);
            Assert.Equal(gold + 25, session.Player.Resources.Money.Real);
        }
    }

    [Fact]
    public void RevengeShowsTheAttackersArmy()
    {
        using (var session = new GameSession())
        {
            var attacker = AddAttacker(session, session.Account);
            OpponentData opponent = null;
            // The handler is attached before GetOpponent so that the success event raised while
            // pumping is caught.
            session.Game.BattleHistory.OpponentReceivedSuccessfully += o => opponent = o;

            session.Game.BattleHistory.GetOpponent(attacker.Player.Id, "battle1");

            Assert.True(session.RunUntil(() => opponent != null));
            Assert.Equal("Raiders", opponent.RaidOpponentData.Name);
            Assert.Single(opponent.RaidOpponentData.Soldiers);
            // The possible reward must equal the base money reward of the first entry in
            // RanksConfig.
            Assert.Equal(session.Server.State.Configuration.Config.RanksConfig[0].MoneyRewardBase, opponent.RaidOpponentData.PossibleReward.Money);
        }
    }

    [Fact]
    public void RevengeWinsTheBattlePaysTheRewardIsReplayedAndGoesHome()
    {
        using (var session = new GameSession(account => AddFighter(account)))
        {
            var attacker = AddAttacker(session, session.Account);
            // The report's opponent is the attacker's id, so the revenge is tied to this report.
            AddReport(session.Account, attacker.Player.Id);
            var history = session.Game.BattleHistory;
            BattleLogReceivedEventArgs wave = null;
            history.BattleLogReceived += e => wave = e;
            var gold = session.Player.Resources.Money.Real;

            history.GetOpponent(attacker.Player.Id, "battle1");
            // InitiateBattle follows GetOpponent at once, without waiting for the opponent to
            // arrive.
            history.InitiateBattle();

            Assert.True(session.RunUntil(() => wave != null && session.Game.CurrentLocation is BattleLocation));
            Assert.Equal(BattleResult.Win, wave.BattleData.BattleResult);
            Assert.NotEmpty(wave.BattleData.SimulationInfo.ActionsLog);
            // The player's gold rises by 25, and the battle's loot shows 25 gold.
            Assert.Equal(gold + 25, session.Player.Resources.Money.Real);
            Assert.Equal(25, ((BattleLocation)session.Game.CurrentLocation).Battle.Loot.Money.Real);

            ((BattleLocation)session.Game.CurrentLocation).ReplayBattle();
            Assert.True(session.RunUntil(() => (session.Game.CurrentLocation as BattleLocation)?.Battle?.Settings.BattlePlaybackType == BattlePlaybackType.Replay));
            // The replay's loot carries no gold, so watching it again pays nothing.
            Assert.Equal(0, ((BattleLocation)session.Game.CurrentLocation).Battle.Loot.Money.Real);

            ((BattleLocation)session.Game.CurrentLocation).GoToCommandCenter();
            Assert.True(session.RunUntil(() => session.Game.CurrentLocation is MilitaryBaseLocation));
        }
    }

    /// <summary>Starts the campaign's current mission and waits for its preparation phase.</summary>
    private static Battle StartCampaignBattle(GameSession session)
    {
        session.Player.Campaign.InitiateBattle();
        Assert.True(session.RunUntil(() => (session.Game.CurrentLocation as BattleLocation)?.Battle?.BattleSquadPreparation != null));
        return ((BattleLocation)session.Game.CurrentLocation).Battle;
    }

    [Fact]
    public void LeavingABattleEndsItAndGoesToTheBattleMap()
    {
        using (var session = new GameSession(account => AddFighter(account)))
        {
            StartCampaignBattle(session);

            ((BattleLocation)session.Game.CurrentLocation).LeaveBattle();

            // Both the return to the base and the server clearing the preparing state are awaited;
            // the client's copy must be null as well.
            Assert.True(session.RunUntil(() => session.Game.CurrentLocation is MilitaryBaseLocation && session.Account.Player.BattlePreparingState == null));
            Assert.Null(session.Player.BattlePreparingStateData);
        }
    }

    [Fact]
    public void AnAirStrikeKillsItsTargetWhenTheWaveIsFought()
    {
        using (var session = new GameSession(account => AddFighter(account)))
        {
            var battle = StartCampaignBattle(session);
            var preparation = battle.BattleSquadPreparation;
            // The first soldier of the next enemy squad is the air strike's target.
            var target = preparation.NextOpponentSquad.Soldiers.First().Identity;
            preparation.SetAirStrike(target);
            Assert.True(session.RunUntil(() => preparation.PlayerSquad.AirStrikeTarget == target));
            // After one strike is set, the count drops to 0; the cancel test shows it starts at 1.
            Assert.Equal(0, preparation.PlayerSquad.AirStrikeConsumableAction.Count);
            var simulated = false;
            battle.SimulationInfoReceived += () => simulated = true;

            battle.ContinueBattle();

            Assert.True(session.RunUntil(() => simulated));
            // The strike is expected first in the log, as a GrenadeHit whose single damage item
            // hits the target.
            var strike = battle.CurrentSimulationInfo.ActionsLog.First();
            Assert.Equal(ActionName.GrenadeHit, strike.Name);
            Assert.Equal(target, strike.Damage.Items.Single().Victim);
        }
    }

    [Fact]
    public void ACancelledAirStrikeIsGivenBackAndNotFlown()
    {
        using (var session = new GameSession(account => AddFighter(account)))
        {
            var battle = StartCampaignBattle(session);
            var preparation = battle.BattleSquadPreparation;
            preparation.SetAirStrike(preparation.NextOpponentSquad.Soldiers.First().Identity);
            Assert.True(session.RunUntil(() => preparation.PlayerSquad.AirStrikeTarget != null));

            preparation.ResetAirStrike();

            Assert.True(session.RunUntil(() => preparation.PlayerSquad.AirStrikeTarget == null));
            // Cancelling gives the strike back, so the count returns to 1.
            Assert.Equal(1, preparation.PlayerSquad.AirStrikeConsumableAction.Count);
            var simulated = false;
            battle.SimulationInfoReceived += () => simulated = true;
            battle.ContinueBattle();
            Assert.True(session.RunUntil(() => simulated));
            // A strike that was given back must leave no GrenadeHit in the log.
            Assert.DoesNotContain(battle.CurrentSimulationInfo.ActionsLog, action => action.Name == ActionName.GrenadeHit);
        }
    }

    [Fact]
    public void RefillingAnAirStrikeCostsGold()
    {
        // 50 gold and no cash pay for the refill.
        using (var session = new GameSession(account => { AddFighter(account); account.Player.Money = new Money(50, 0); }))
        {
            var preparation = StartCampaignBattle(session).BattleSquadPreparation;
            preparation.SetAirStrike(preparation.NextOpponentSquad.Soldiers.First().Identity);
            Assert.True(session.RunUntil(() => preparation.PlayerSquad.AirStrikeConsumableAction.Count == 0));

            preparation.RefillBattleAirStrikes();

            Assert.True(session.RunUntil(() => preparation.PlayerSquad.AirStrikeConsumableAction.Count == 1));
            // For example, a refill price of 10 gold would leave 40.
            Assert.Equal(50 - BattleRoutes.RefillGold, session.Account.Player.Money.Real);
        }
    }

    [Fact]
    public void HealingAWoundedSoldierBetweenWavesUsesTheAidKit()
    {
        using (var session = new GameSession(account => AddFighter(account)))
        {
            var preparation = FightFirstOfTwoWaves(session);
            // After the first wave the single fighter is expected to be the only wounded soldier.
            var wounded = preparation.GetWoundedSoldiers().Single();

            preparation.HealSoldier(wounded);

            Assert.True(session.RunUntil(() => wounded.Health == wounded.MaxHealth));
            // The heal restores full health and uses up the one aid kit.
            Assert.Equal(0, preparation.PlayerSquad.HealingConsumableAction.Count);
        }
    }

    [Fact]
    public void ReanimatingAFallenSoldierBetweenWavesBringsHimBack()
    {
        // The first fighter has 1 health point so that he falls in the first wave, while the
        // second survives; so Single finds one dead soldier.
        using (var session = new GameSession(account => { AddFighter(account).HealthPoints = 1; AddFighter(account); }))
        {
            var preparation = FightFirstOfTwoWaves(session);
            var fallen = preparation.GetDeadSoldiers().Single();

            preparation.ReanimateSoldier(fallen);

            // Checking Health > 0 as well keeps a MaxHealth of 0 from passing as a revival.
            Assert.True(session.RunUntil(() => fallen.Health == fallen.MaxHealth && fallen.Health > 0));
            Assert.Equal(0, preparation.PlayerSquad.ResurrectionConsumableAction.Count);
        }
    }

    [Fact]
    public void AReportedBattleIsReplayedAsItWasFought()
    {
        using (var session = new GameSession(account => AddFighter(account).Attack = 10000))
        {
            // Attack fights a whole battle on the server, the new attacker against this account,
            // whose 10000-attack fighter wins. It returns the report.
            var report = BattleRoutes.Attack(session.Server.State, AddAttacker(session, session.Account), session.Account);
            session.Account.Player.Army.Soldiers.Single().Attack = 1; // the squad is no longer the one that won
            var history = session.Game.BattleHistory;
            var loaded = false;
            history.BattleReplayLoadedSuccessfully += () => loaded = true;

            // The replay is loaded by the report's BattleId.
            history.ReplayBattle(report.BattleId);

            Assert.True(session.RunUntil(() => loaded && (session.Game.CurrentLocation as BattleLocation)?.Battle != null));
            var battle = ((BattleLocation)session.Game.CurrentLocation).Battle;
            Assert.Equal(Camp.Enemy, battle.PlayerSquad.Camp);
            Assert.Equal(BattleResult.Win, report.Result);
            // After the squad was weakened, the replay still follows the recorded fight: the
            // player squad is in the Enemy camp, and so is the last action's actor.
            Assert.Equal(Camp.Enemy, battle.CurrentSimulationInfo.ActionsLog.Last().Actor.Camp);
        }
    }
}
