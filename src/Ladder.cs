/*
 * Exposes the ladder opponents held in a summary storage and tells listeners when that set
 * changes. The constructor hooks the storage's DataChanged; each data change hooks every ladder's
 * Expire and raises LadderMissionsChanged, and an expiry unhooks that ladder and raises it again.
 * A battle is started by SelectMission, then InitiateBattle sends the operation for the selected
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Unity.Scheduler;

/// <summary>
/// The ladders (tournament missions) open to the player, as the server sends them with the
/// player's progress.
/// </summary>
public sealed class Ladder : MissionBattleLauncher, IHasRunnables
{
    private readonly LadderSummaryStorage storage;

    private readonly ILadderComponent ladderComponent;

    public Ladder(Game game, LadderSummaryStorage storage, ILadderComponent ladderComponent)
        : base(game, ladderComponent)
    {
        this.storage = storage;
        this.ladderComponent = ladderComponent;
        this.storage.DataChanged += this.Storage_DataChanged;
    }

    /// <summary>
    /// Occurs when ladders came, or one finished.
    /// </summary>
    public event Action<Ladder> LadderMissionsChanged;

    /// <summary>
    /// Gets a value indicating whether the ladders are unlocked and one is open to the player's
    /// rank.
    /// </summary>
    public bool IsLadderEnabledForPlayer
    {
        get
        {
            var isUnlocked = new GameConfigProvider().IsMissionTypeUnlocked(MissionType.Ladder);
            // Needs the unlock and at least one active ladder whose start rank the player has
            // reached; e.g. rank 5 against a ladder requiring 5 counts, one requiring 6 doesn't.
            return isUnlocked && this.GetLadders().Any(ladder => ladder.IsActive && Player.Rank >= ladder.RequiredStartRank);
        }
    }

    protected override BattleType BattleType
    {
        get { return BattleType.ArenaLadder; }
    }

    public IList<LadderOpponent> GetLadders()
    {
        // An empty list rather than null until the storage is ready, so callers can enumerate at
        // once.
        if (!this.storage.IsReadyToUse)
        {
            return new List<LadderOpponent>();
        }

        // Null entries are dropped and a new list is built on each call.
        return this.storage.Entity.Where(ladder => ladder != null).ToList();
    }

    public LadderOpponent GetLadder(string ladderId)
    {
        return this.GetLadders().FirstOrDefault(ladder => ladder.Id == ladderId);
    }

    public void SelectMission(string ladderId)
    {
        // Any id is kept as is; only InitiateBattle reads it back.
        this.SelectedMissionId = ladderId;
    }

    public override void InitiateBattle()
    {
        var operation = this.ladderComponent.InitiateMission(this.GetSelectedMissionId("Ladder"));
        // Handlers are attached before Send so the outcome reaches the base launcher's handlers.
        operation.Succeeded += this.InitiateOperation_Succeeded;
        operation.InitiateBattleError += this.OnInitiateBattleError;
        operation.Send();
    }

    public IEnumerable<IRunnable> GetRunnables()
    {
        // Cast throws if a ladder does not implement IRunnable; ToList gives a snapshot.
        return this.GetLadders().Cast<IRunnable>().ToList();
    }

    private void Storage_DataChanged()
    {
        foreach (var ladder in this.GetLadders())
        {
            ladder.Expire += this.Ladder_Expire;
        }

        this.OnLadderMissionsChanged();
    }

    private void Ladder_Expire(LadderOpponent ladder)
    {
        // Unhooked so this expired ladder raises nothing more through this handler.
        ladder.Expire -= this.Ladder_Expire;
        this.OnLadderMissionsChanged();
    }

    private void OnLadderMissionsChanged()
    {
        var handler = this.LadderMissionsChanged;
        if (handler != null)
        {
            handler(this);
        }
    }
}
