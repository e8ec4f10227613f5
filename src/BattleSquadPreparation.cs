using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Unity.Scheduler;

/// <summary>
/// The player's preparation between two waves of a battle: healing and reanimating soldiers,
/// aiming the air strike, picking the soldiers' targets, refilling the consumables and calling
/// friends' reinforcements, all within the preparation time that the server gives. Each step is
/// asked of the server and applied to the squad when the server agrees.
/// </summary>
public sealed class BattleSquadPreparation : IRunnable, IHasRunnables
{
    private readonly IBattlePreparationComponent battlePreparationComponent;

    private QuickTimer timer;

    private bool isTimeElapsedReported;

    public BattleSquadPreparation(BattleSquad playerSquad, IBattlePreparationComponent battlePreparationComponent, FriendsBattleHelpManager friendsBattleHelpManager)
    {
        PlayerSquad = playerSquad;
        this.battlePreparationComponent = battlePreparationComponent;
        FriendsBattleHelpManager = friendsBattleHelpManager;
        Timer = new PreparationTimer(this);
    }

    /// <summary>
    /// Raised when the preparation time has run out.
    /// </summary>
    public event Action PreparationTimeElapsed;

    /// <summary>
    /// Raised when the squad or the next opponent has changed.
    /// </summary>
    public event Action Updated;

    /// <summary>
    /// Raised when the server has healed a soldier.
    /// </summary>
    public event Action<BattleSoldier> SoldierHealed;

    /// <summary>
    /// Raised when the server has brought a soldier back to life.
    /// </summary>
    public event Action<BattleSoldier> SoldierReanimated;

    /// <summary>
    /// Raised when the air strike has been aimed or cancelled; the argument is the target, or null.
    /// </summary>
    public event Action<SoldierIdentity> AirStrikeTargetChanged;

    public BattleSquad PlayerSquad { get; private set; }

    /// <summary>
    /// Gets or sets the squad of the next wave, or null after the last wave.
    /// </summary>
    public BattleSquad NextOpponentSquad { get; set; }

    public FriendsBattleHelpManager FriendsBattleHelpManager { get; private set; }

    /// <summary>
    /// Gets the countdown of the preparation.
    /// </summary>
    public ITimer Timer { get; private set; }

    /// <summary>
    /// Gets a value indicating whether no wave follows the one being prepared.
    /// </summary>
    public bool IsLastBattle
    {
        get { return NextOpponentSquad == null; }
    }

    /// <summary>
    /// Gets a value indicating whether an aid kit is left and a soldier is wounded.
    /// </summary>
    public bool CanHeal
    {
        get { return PlayerSquad.HealingConsumableAction.CanConsume && GetWoundedSoldiers().Any(); }
    }

    /// <summary>
    /// Gets a value indicating whether a reanimation is left and a soldier is dead.
    /// </summary>
    public bool CanReanimate
    {
        get { return PlayerSquad.ResurrectionConsumableAction.CanConsume && GetDeadSoldiers().Any(); }
    }

    /// <summary>
    /// Gets a value indicating whether the squad may call an air strike.
    /// </summary>
    public bool HasAirstrike
    {
        get { return PlayerSquad.AirStrikeConsumableAction.CanConsume; }
    }

    /// <summary>
    /// Gets the target that each alive soldier of the squad is told to attack.
    /// </summary>
    public IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> AttackerVictimPairs
    {
        get
        {
            return PlayerSquad.AliveSoldiers
                .Where(s => s.TargetVictim != null)
                .Select(s => new KeyValuePair<SoldierIdentity, SoldierIdentity>(s.Identity, s.TargetVictim))
                .ToList();
        }
    }

    public bool ReadyToComplete
    {
        get { return timer != null && !isTimeElapsedReported && timer.IsCompleted; }
    }

    /// <summary>
    /// Gets the alive soldiers that lack health.
    /// </summary>
    public IEnumerable<BattleSoldier> GetWoundedSoldiers()
    {
        return PlayerSquad.Soldiers.Where(s => s.IsAlive && s.Health < s.MaxHealth);
    }

    /// <summary>
    /// Gets the dead soldiers.
    /// </summary>
    public IEnumerable<BattleSoldier> GetDeadSoldiers()
    {
        return PlayerSquad.Soldiers.Where(s => !s.IsAlive);
    }

    /// <summary>
    /// The preparation is its own process: it completes when its time runs out.
    /// </summary>
    public IEnumerable<IRunnable> GetRunnables()
    {
        yield return this;
    }

    public void Complete()
    {
        isTimeElapsedReported = true;
        var handler = PreparationTimeElapsed;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Starts the countdown of the preparation with the server's timer.
    /// </summary>
    public void SetTimer(QuickTimer preparingTimer)
    {
        timer = preparingTimer;
        isTimeElapsedReported = false;
    }

    /// <summary>
    /// Stops the countdown, as the wave is fought or left.
    /// </summary>
    public void ResetTimer()
    {
        timer = null;
        isTimeElapsedReported = false;
    }

    /// <summary>
    /// Tells the listeners that the squads have changed.
    /// </summary>
    public void Update()
    {
        var handler = Updated;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Tells the soldier which enemy to attack first.
    /// </summary>
    public void SetDefaultTarget(BattleSoldier attacker, SoldierIdentity victim)
    {
        attacker.TargetVictim = victim;
    }

    /// <summary>
    /// Heals the soldier with an aid kit.
    /// </summary>
    public void HealSoldier(BattleSoldier soldier)
    {
        var operation = battlePreparationComponent.HealSoldier(soldier.Identity.Id);
        operation.Succeeded += e =>
        {
            PlayerSquad.Consume(BattlePreparationMode.Healing);
            soldier.Heal();
            Raise(SoldierHealed, soldier);
        };
        operation.Send();
    }

    /// <summary>
    /// Brings the dead soldier back to life with a reanimation.
    /// </summary>
    public void ReanimateSoldier(BattleSoldier soldier)
    {
        var operation = battlePreparationComponent.ReanimateSoldier(soldier.Identity.Id);
        operation.Succeeded += e =>
        {
            PlayerSquad.Consume(BattlePreparationMode.Reanimation);
            soldier.Reanimate();
            Raise(SoldierReanimated, soldier);
        };
        operation.Send();
    }

    /// <summary>
    /// Aims the air strike at the enemy soldier.
    /// </summary>
    public void SetAirStrike(SoldierIdentity target)
    {
        var operation = battlePreparationComponent.SetAirStrike(target.Id);
        operation.Succeeded += e =>
        {
            if (PlayerSquad.AirStrikeTarget == null)
            {
                PlayerSquad.Consume(BattlePreparationMode.AirStrike);
            }

            PlayerSquad.AirStrikeTarget = target;
            Raise(AirStrikeTargetChanged, target);
        };
        operation.Send();
    }

    /// <summary>
    /// Cancels the air strike, which gives its use back.
    /// </summary>
    public void ResetAirStrike()
    {
        var operation = battlePreparationComponent.ResetAirStrike();
        operation.Succeeded += e =>
        {
            if (PlayerSquad.AirStrikeTarget != null)
            {
                PlayerSquad.AirStrikeTarget = null;
                PlayerSquad.Restore(BattlePreparationMode.AirStrike);
            }

            Raise(AirStrikeTargetChanged, null);
        };
        operation.Send();
    }

    public void RefillBattleHealings()
    {
        Refill(battlePreparationComponent.RefillHealings(), BattlePreparationMode.Healing);
    }

    public void RefillBattleResurrections()
    {
        Refill(battlePreparationComponent.RefillReanimations(), BattlePreparationMode.Reanimation);
    }

    public void RefillBattleAirStrikes()
    {
        Refill(battlePreparationComponent.RefillAirStrike(), BattlePreparationMode.AirStrike);
    }

    private void Refill(Dranera.Unity.Common.Core.IAsyncOperation<EventArgs> operation, BattlePreparationMode mode)
    {
        operation.Succeeded += e => PlayerSquad.Refill(mode);
        operation.Send();
    }

    private static void Raise<T>(Action<T> handler, T argument)
    {
        if (handler != null)
        {
            handler(argument);
        }
    }

    /// <summary>
    /// The preparation's countdown as the views show it.
    /// </summary>
    private sealed class PreparationTimer : ITimer
    {
        private readonly BattleSquadPreparation preparation;

        public PreparationTimer(BattleSquadPreparation preparation)
        {
            this.preparation = preparation;
        }

        public TimeSpan TimeRemaining
        {
            get { return preparation.timer != null ? preparation.timer.RemainingTime : TimeSpan.Zero; }
        }
    }
}
