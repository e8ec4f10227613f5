using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Unity.Scheduler;

/// <summary>
/// Farm missions: missions the player may replay for rewards. New ones come when the farm timer
/// runs out; then the missions are synchronized with the server.
/// </summary>
public sealed class Farm : MissionBattleLauncher, IHasRunnables
{
    private readonly FarmSummaryStorage storage;

    private readonly IFarmComponent farmComponent;

    private CountdownTimer upcomingMissionTimer;

    public Farm(Game game, FarmSummaryStorage storage, IFarmComponent farmComponent)
        : base(game, farmComponent)
    {
        this.storage = storage;
        this.farmComponent = farmComponent;
        this.storage.DataChanged += this.Storage_DataChanged;
    }

    /// <summary>
    /// Occurs when the farm missions or the farm timer changed.
    /// </summary>
    public event Action Updated;

    /// <summary>
    /// Gets the time until new farm missions come.
    /// </summary>
    public ITimer UpcomingMissionCountdown
    {
        get { return this.upcomingMissionTimer; }
    }

    /// <summary>
    /// Gets the count of farm missions the player can play.
    /// </summary>
    public int ReadyMissionsCount
    {
        get { return this.storage.IsReadyToUse ? this.GetMissions().Count : 0; }
    }

    protected override BattleType BattleType
    {
        get { return BattleType.Farm; }
    }

    public IList<MissionSummary> GetMissions()
    {
        return this.storage.Entity.Where(mission => mission != null).ToList();
    }

    public MissionSummary GetMission(string missionId)
    {
        return this.GetMissions().FirstOrDefault(mission => mission.Id == missionId);
    }

    public void SelectMission(string missionId)
    {
        this.SelectedMissionId = missionId;
    }

    public override void InitiateBattle()
    {
        var operation = this.farmComponent.InitiateMission(this.GetSelectedMissionId("Farm mission"));
        operation.Succeeded += this.InitiateOperation_Succeeded;
        operation.InitiateMissionError += this.OnInitiateBattleError;
        operation.FarmNotFoundError += this.SynchronizeFarmStorage;
        operation.Send();
    }

    /// <summary>
    /// Asks the server for the farm missions of the client's version.
    /// </summary>
    public void SynchronizeFarmStorage()
    {
        var operation = this.farmComponent.Synchronize(this.storage);
        operation.Send();
    }

    public void UpdateData(FarmProgressData farmProgressData)
    {
        if (this.upcomingMissionTimer != null)
        {
            this.upcomingMissionTimer.ProcessCompleted -= this.Timer_ProcessCompleted;
        }

        this.upcomingMissionTimer = new CountdownTimer(farmProgressData.Timer, TimeSpan.Zero);
        this.upcomingMissionTimer.ProcessCompleted += this.Timer_ProcessCompleted;
        this.OnUpdated();
    }

    public IEnumerable<IRunnable> GetRunnables()
    {
        return this.upcomingMissionTimer != null ? new IRunnable[] { this.upcomingMissionTimer } : new IRunnable[0];
    }

    private void Timer_ProcessCompleted(Runnable runnable)
    {
        this.SynchronizeFarmStorage();
    }

    private void Storage_DataChanged()
    {
        this.OnUpdated();
    }

    private void OnUpdated()
    {
        var handler = this.Updated;
        if (handler != null)
        {
            handler();
        }
    }
}
