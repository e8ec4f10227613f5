using System;
using Dranera.PocketTroopers;

/// <summary>
/// A battle scene. The battle is built on entering and cleaned on exit, so a location that is
/// never entered leaves no handlers behind.
/// </summary>
public sealed class BattleLocation : Location
{
    private readonly BattleData battleData;
    private readonly BattlePlaybackType battlePlaybackType;

    private readonly BattlePreparationContext battlePreparationContext;
    private readonly IBattleLauncher battleLauncher;

    /// <summary>
    /// A battle played back from its finished log, for the first time or as a replay.
    /// </summary>
    public BattleLocation(Game game, BattleData battleData, BattlePlaybackType battlePlaybackType)
        : base(game)
    {
        AssertUtils.NotNull(battleData, "battleData");
        this.battleData = battleData;
        this.battlePlaybackType = battlePlaybackType;
    }

    /// <summary>
    /// A live battle that starts with the preparation phase; the launcher sends its waves.
    /// </summary>
    public BattleLocation(Game game, BattlePreparationContext battlePreparationContext, IBattleLauncher battleLauncher)
        : base(game)
    {
        AssertUtils.NotNull(battlePreparationContext, "battlePreparationContext");
        AssertUtils.NotNull(battleLauncher, "battleLauncher");
        this.battlePreparationContext = battlePreparationContext;
        this.battleLauncher = battleLauncher;
    }

    /// <summary>
    /// Gets the battle of this location; null until the location is entered.
    /// </summary>
    public Battle Battle { get; private set; }

    public override void OnEntering()
    {
        Battle = battleData != null
            ? new Battle(Game, battleData, battlePlaybackType)
            : new Battle(Game, battlePreparationContext, battleLauncher);
    }

    public override void OnExit()
    {
        if (Battle != null)
        {
            Battle.Clean();
        }
    }

    /// <summary>
    /// Returns to the military base at the battle map.
    /// </summary>
    public void GoToBattleMap()
    {
        EnterMilitaryBase(MilitaryBaseCameraAnchorId.Map);
    }

    /// <summary>
    /// Returns to the military base at the command center.
    /// </summary>
    public void GoToCommandCenter()
    {
        EnterMilitaryBase(MilitaryBaseCameraAnchorId.CommandCenter);
    }

    /// <summary>
    /// Gives the battle up and returns to the battle map.
    /// </summary>
    public void LeaveBattle()
    {
        Battle.LeaveBattle();
        GoToBattleMap();
    }

    /// <summary>
    /// Plays the finished battle again from its log. Only a battle played from a log can be
    /// replayed; multi-wave battles have none.
    /// </summary>
    public void ReplayBattle()
    {
        if (battleData == null)
        {
            throw new InvalidOperationException("Only a battle played back from its log can be replayed.");
        }

        var replayLocation = new BattleLocation(Game, battleData, BattlePlaybackType.Replay);
        const bool Force = true;
        Game.ChangeLocation(replayLocation, battleData.BattleLocationName.ToScene(), Force);
    }

    private void EnterMilitaryBase(MilitaryBaseCameraAnchorId anchorId)
    {
        var settings = new MilitaryBaseLocationSettings(anchorId);
        Game.ChangeLocation(new MilitaryBaseLocation(Game, settings), Scene.MilitaryBase);
    }
}
