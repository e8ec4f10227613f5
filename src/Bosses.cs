using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Unity.Scheduler;

/// <summary>
/// The bosses the player can attack, each until its timer runs out; a new boss is found after a
/// count of won attacks.
/// </summary>
public sealed class Bosses : MissionBattleLauncher, IHasRunnables
{
    private readonly BossesSummaryStorage storage;

    private readonly IBossComponent bossComponent;

    private readonly HashSet<BossOpponent> expiredBosses = new HashSet<BossOpponent>();

    public Bosses(Game game, BossesSummaryStorage storage, IBossComponent bossComponent)
        : base(game, bossComponent)
    {
        this.storage = storage;
        this.bossComponent = bossComponent;
        this.storage.DataChanged += this.Storage_DataChanged;
    }

    /// <summary>
    /// Occurs when bosses came or left.
    /// </summary>
    public event Action<Bosses> BossMissionsChanged;

    /// <summary>
    /// Gets the count of attacks won since the last boss.
    /// </summary>
    public int WinsCountAfterBoss { get; private set; }

    /// <summary>
    /// Gets a value indicating whether a boss can be attacked.
    /// </summary>
    public bool HasMissions
    {
        get { return this.GetBosses().Any(); }
    }

    /// <summary>
    /// Gets the timer of the boss that leaves first (a finished timer without bosses).
    /// </summary>
    public ITimer BossTimer
    {
        get
        {
            var boss = this.GetBosses().OrderBy(item => item.TimeRemaining).FirstOrDefault();
            return boss != null ? (ITimer)boss : new CountdownTimer(new QuickTimer(), TimeSpan.Zero);
        }
    }

    protected override BattleType BattleType
    {
        get { return BattleType.Bosses; }
    }

    /// <summary>
    /// Gets the bosses that can be attacked.
    /// </summary>
    public IEnumerable<BossOpponent> GetBosses()
    {
        return this.GetWaitingBosses().Where(boss => boss.IsInProgress).ToList();
    }

    public MissionSummary GetMission(string missionId)
    {
        var boss = this.GetBosses().FirstOrDefault(item => item.Mission.Id == missionId);
        return boss != null ? boss.Mission : null;
    }

    public void SelectOpponent(string missionId)
    {
        this.SelectedMissionId = missionId;
    }

    public override void InitiateBattle()
    {
        var operation = this.bossComponent.InitiateMission(this.GetSelectedMissionId("Boss"));
        operation.Succeeded += this.InitiateOperation_Succeeded;
        operation.InitiateMissionError += this.OnInitiateBattleError;
        operation.Send();
    }

    public void UpdateData(BossProgressData bossProgressData)
    {
        this.WinsCountAfterBoss = bossProgressData.AttacksWonCounter;
    }

    public IEnumerable<IRunnable> GetRunnables()
    {
        return this.GetWaitingBosses().Cast<IRunnable>().ToList();
    }

    /// <summary>
    /// Gets the bosses whose leaving was not handled yet.
    /// </summary>
    private IEnumerable<BossOpponent> GetWaitingBosses()
    {
        if (!this.storage.IsReadyToUse)
        {
            return new BossOpponent[0];
        }

        return this.storage.Entity.Where(boss => boss != null && !this.expiredBosses.Contains(boss));
    }

    private void Storage_DataChanged()
    {
        this.expiredBosses.Clear();
        foreach (var boss in this.GetWaitingBosses())
        {
            boss.ProcessCompleted += this.Boss_ProcessCompleted;
        }

        this.OnBossMissionsChanged();
    }

    private void Boss_ProcessCompleted(Runnable runnable)
    {
        this.expiredBosses.Add((BossOpponent)runnable);
        this.OnBossMissionsChanged();
    }

    private void OnBossMissionsChanged()
    {
        var handler = this.BossMissionsChanged;
        if (handler != null)
        {
            handler(this);
        }
    }
}
