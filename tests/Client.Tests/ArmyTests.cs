/*
 * Checks that each army action taken on the client's soldiers also reaches the account held on the
 * server side: joining the squad, healing, training, reordering, dismissing and resetting. Each
 * test builds the account through the GameSession callback, acts on session.Player's army, and
 * then calls session.RunUntil until session.Account shows the same change. Money checks compare
 * the client's resources with the account's money or with the new-account start money.
 * Distribution builds a parameter map in which only attack gets points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Xunit;

/// <summary>Jobs of the army and its soldiers (JOBS.md §2, §3, §4), from the program's start.</summary>
[Collection("Game")]
public class ArmyTests
{
    [Fact]
    public void PuttingASoldierIntoTheSquadReachesTheServer()
    {
        // The account callback adds one soldier, who is expected to start not busy.
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            var soldier = session.Player.Army.Soldiers.Single();
            Assert.Equal(SoldierState.NotBusy, soldier.State);

            soldier.SendChangeFighterStatusRequest(true);

            // The client's state changes at once, before any frame runs; the server side is only
            // checked after RunUntil.
            Assert.Equal(SoldierState.Fighter, soldier.State);
            // RunUntil's result says whether the condition came true, so Assert.True fails if the
            // server never records the change.
            Assert.True(session.RunUntil(() => session.Account.Player.Army.Soldiers[0].IsFighter));
        }
    }

    [Fact]
    public void HealingFinishedForGoldCostsTheTimeLeftAndFreesTheSoldier()
    {
        // The wound lasts an hour, so some time is left to pay for with gold.
        using (var session = new GameSession(account => GameSession.AddSoldier(account, woundedFor: TimeSpan.FromHours(1))))
        {
            var soldier = session.Player.Army.Soldiers.Single();
            var goldBefore = session.Player.Resources.Money.Real;
            Assert.Equal(SoldierState.Healing, soldier.State);

            soldier.SendCompleteHealingRequest();

            Assert.True(session.RunUntil(() => soldier.State == SoldierState.NotBusy));
            // The bounds require that some gold was spent and that the balance did not fall below
            // zero.
            Assert.InRange(session.Player.Resources.Money.Real, 0, goldBefore - 1);
            // After the purchase, the client's balance must match the server account's.
            Assert.Equal(session.Account.Player.Money, session.Player.Resources.Money);
        }
    }

    [Fact]
    public void AHealingWhoseTimeRunsOutEndsOnTheServerToo()
    {
        // The wound lasts two seconds, so it can run out within the ten-unit wait below.
        using (var session = new GameSession(account => GameSession.AddSoldier(account, woundedFor: TimeSpan.FromSeconds(2))))
        {
            var soldier = session.Player.Army.Soldiers.Single();

            // The failure message joins the wound's name, time remaining and both sides' states,
            // so a timeout shows where the healing stopped.
            Assert.True(session.RunUntil(() => soldier.State == SoldierState.NotBusy, 10f), soldier.Wound.Name + " " + soldier.Wound.TimeRemaining + " " + soldier.State + " " + session.Account.Player.Army.Soldiers[0].Status);
            Assert.Equal(SoldierStatus.Normal, session.Account.Player.Army.Soldiers[0].Status);
            // Healing that simply runs out costs nothing, so the money is still the start amount.
            Assert.Equal(GameServer.NewAccount.StartMoney, session.Player.Resources.Money);
        }
    }

    [Fact]
    public void HealingLongerThanTheGoldPaysForStaysUnfinished()
    {
        // The wound lasts thirty days, so the gold price for the time left is more than the
        // account has.
        using (var session = new GameSession(account => GameSession.AddSoldier(account, woundedFor: TimeSpan.FromDays(30))))
        {
            var soldier = session.Player.Army.Soldiers.Single();
            soldier.SendCompleteHealingRequest();

            // The condition never holds, so this only runs the session for the whole span and
            // gives any reply time to arrive.
            session.RunUntil(() => false, 2f);
            Assert.Equal(SoldierState.Healing, soldier.State);
            Assert.Equal(SoldierStatus.Healing, session.Account.Player.Army.Soldiers[0].Status);
            Assert.Equal(GameServer.NewAccount.StartMoney, session.Account.Player.Money);
        }
    }

    [Fact]
    public void FreeTrainingAddsItsPointsAtOnce()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            var soldier = session.Player.Army.Soldiers.Single();
            var attackBefore = soldier.Attack;

            soldier.TrainSoldier(Distribution(attack: 1));

            Assert.Equal(attackBefore + 1, soldier.Attack);
            Assert.Equal(0, soldier.FreeTrainingsCount);
            Assert.True(session.RunUntil(() => session.Account.Player.Army.Soldiers[0].Attack == attackBefore + 1));
            Assert.Equal(0, session.Account.Player.Army.Soldiers[0].FreeTrainingsCount);
        }
    }

    [Fact]
    public void TrainingPointsGoUpToTheTrainingsAllowanceAndTheServerTakesThem()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            var soldier = session.Player.Army.Soldiers.Single();
            var attackBefore = soldier.Attack;
            // The distribution starts from an empty map of already-applied increases.
            var points = new TrainPointsDistribution(new GameConfigProvider(), soldier.Training, new Dictionary<BaseParameter, int>());
            points.IncrementParameterIncreaseValue(BaseParameter.Defense, 1);
            points.Reset();
            // Attack is raised one point at a time until the distribution refuses another point.
            while (points.CanInreaseParameter(BaseParameter.Attack))
            {
                points.IncrementParameterIncreaseValue(BaseParameter.Attack, 1);
            }

            // The points used must not go past the training allowance.
            Assert.InRange(points.TrainingPointsUsed, points.MaxTrainingPointsAvailable - points.GetParameterIncreaseValue(BaseParameter.Attack), points.MaxTrainingPointsAvailable);
            Assert.Equal(0, points.GetParameterIncreaseValue(BaseParameter.Defense));

            soldier.TrainSoldier(points.GetParametersIncreaseDistribution());

            var increase = points.GetParameterIncreaseValue(BaseParameter.Attack);
            Assert.True(session.RunUntil(() => session.Account.Player.Army.Soldiers[0].Attack == attackBefore + increase));
            Assert.Equal(attackBefore + increase, soldier.Attack);
        }
    }

    [Fact]
    public void PaidTrainingCostsCashAndFinishesForGold()
    {
        // AddSoldier returns the soldier's record; setting its free trainings to zero makes this
        // training a paid one.
        using (var session = new GameSession(account => GameSession.AddSoldier(account).FreeTrainingsCount = 0))
        {
            var soldier = session.Player.Army.Soldiers.Single();
            var money = session.Player.Resources.Money;
            var attackBefore = soldier.Attack;

            soldier.TrainSoldier(Distribution(attack: 1));
            Assert.True(session.RunUntil(() => soldier.State == SoldierState.Training));
            // Starting the training costs virtual money.
            Assert.True(session.Player.Resources.Money.Virtual < money.Virtual);

            soldier.SendCompleteTrainingRequest();

            Assert.True(session.RunUntil(() => soldier.State == SoldierState.NotBusy));
            Assert.Equal(attackBefore + 1, soldier.Attack);
            // Finishing the training early costs real money.
            Assert.True(session.Player.Resources.Money.Real < money.Real);
        }
    }

    [Fact]
    public void ASquadReorderedByDraggingKeepsItsOrderOnTheServer()
    {
        // Two fighters are added so the squad has places 0 and 1 to swap.
        using (var session = new GameSession(account => { GameSession.AddSoldier(account, isFighter: true); GameSession.AddSoldier(account, isFighter: true); }))
        {
            var army = session.Player.Army;
            var first = army.ReadyFighters[0];
            var second = army.ReadyFighters[1];

            // The drag swaps the two soldiers' places in the squad, then synchronizes.
            first.FightingSquadIndex = 1;
            second.FightingSquadIndex = 0;
            army.SynchronizeSoldiersIndices();

            var server = session.Account.Player.Army.Soldiers;
            // Soldiers are found by Id, not by position, because the index field is what is
            // checked, not the list order.
            Assert.True(session.RunUntil(() => server.Single(s => s.Id == second.Id).FightingSquadIndex == 0));
            Assert.Equal(1, server.Single(s => s.Id == first.Id).FightingSquadIndex);
        }
    }

    [Fact]
    public void DismissingASoldierRemovesHimFromBothArmies()
    {
        using (var session = new GameSession(account => { GameSession.AddSoldier(account); GameSession.AddSoldier(account); }))
        {
            var army = session.Player.Army;

            army.DeleteSoldier(army.Soldiers[0].Id);

            // The client's list shrinks only after frames run, so the test waits for it.
            Assert.True(session.RunUntil(() => army.Soldiers.Length == 1));
            // The soldier left on the client must be the only one left on the server.
            Assert.Equal(army.Soldiers[0].Id, session.Account.Player.Army.Soldiers.Single().Id);
        }
    }

    [Fact]
    public void ResettingTrainingsTakesTheirPointsBackForGold()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            var army = session.Player.Army;
            var soldier = army.Soldiers.Single();
            var attackBefore = soldier.Attack;
            soldier.TrainSoldier(Distribution(attack: 1));
            // The test waits until the server records the training before reading the reset price,
            // so the price covers that training.
            Assert.True(session.RunUntil(() => session.Account.Player.Army.Soldiers[0].Training.Number == 1));
            var price = army.GetTrainingsResetPrice(soldier.Id);

            army.ResetSoldiersTraining(soldier.Id);

            Assert.True(session.RunUntil(() => soldier.Attack == attackBefore));
            Assert.Equal(0, soldier.Training.CurrentTrainingLevel);
            // Example: if the start money is S real and the price is P, the expected balance is S
            // minus P (cast to int).
            Assert.Equal(GameServer.NewAccount.StartMoney.Real - (int)price.Amount, session.Player.Resources.Money.Real);
        }
    }

    [Fact]
    public void ATrainingWhoseTimeRunsOutAddsItsPointsOnBothSides()
    {
        using (var session = new GameSession(account =>
        {
            // The first soldier is already training, with one attack point queued and a two-second
            // timer.
            var trainee = GameSession.AddSoldier(account);
            trainee.Status = SoldierStatus.Training;
            trainee.Training.ParametersDistribution = Distribution(attack: 1);
            trainee.Training.Timer.Start(TimeSpan.FromSeconds(2));
            GameSession.AddSoldier(account);
        }))
        {
            var soldier = session.Player.Army.Soldiers[0];
            var attackBefore = soldier.Attack;
            Assert.Equal(SoldierState.Training, soldier.State);
            var synchronizations = 0;
            // Counts the server log lines that contain "training/synchronize".
            session.Server.Logged += line => synchronizations += line.Contains("training/synchronize") ? 1 : 0;

            Assert.True(session.RunUntil(() => soldier.State == SoldierState.NotBusy, 10f));
            // The extra run gives a second synchronization the chance to happen, so the check
            // below can require exactly one.
            session.RunUntil(() => false, 2f);
            Assert.Equal(1, synchronizations);
            Assert.Equal(attackBefore + 1, soldier.Attack);
            Assert.Equal(SoldierStatus.Normal, session.Account.Player.Army.Soldiers[0].Status);
        }
    }

    /// <summary>
    /// Always holds all four base parameters; for example, Distribution(attack: 1) gives HP 0,
    /// Attack 1, Accuracy 0 and Defense 0.
    /// </summary>
    private static IDictionary<BaseParameter, int> Distribution(int attack)
    {
        return new Dictionary<BaseParameter, int>
        {
            { BaseParameter.HP, 0 },
            { BaseParameter.Attack, attack },
            { BaseParameter.Accuracy, 0 },
            { BaseParameter.Defense, 0 },
        };
    }
}
