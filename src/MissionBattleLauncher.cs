using System;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Base of the mission kinds that start a battle with a preparation phase (campaign, farm, bosses,
/// ladders, VIP campaign): the server answers the start with the battle's preparation state, and
/// the battle location is entered with it.
/// </summary>
public abstract class MissionBattleLauncher : BattleLauncher, IBattleInitiator
{
    protected MissionBattleLauncher(Game game, IMissionComponent missionComponent)
        : base(game, missionComponent)
    {
    }

    /// <summary>
    /// Occurs when the server refuses to start the battle.
    /// </summary>
    public event Action InitiateBattleError;

    /// <summary>
    /// Gets the battle type the analytics log the battles under.
    /// </summary>
    protected abstract BattleType BattleType { get; }

    /// <summary>
    /// Gets or sets the id of the mission (a farm mission, boss, ladder or VIP campaign mission)
    /// the player selected to attack.
    /// </summary>
    protected string SelectedMissionId { get; set; }

    /// <summary>
    /// Asks the server to start the battle of the selected mission.
    /// </summary>
    public abstract void InitiateBattle();

    /// <summary>
    /// Enters the battle location of a battle being prepared: a new one, or one the player left
    /// during its preparation.
    /// </summary>
    public void GoToBattleLocation(BattlePreparingStateData battlePreparingStateData)
    {
        AssertUtils.NotNull(battlePreparingStateData, "battlePreparingStateData");
        var battlePreparationComponent = Game.ComponentContainer.GetComponent<IBattlePreparationComponent>();
        var context = new BattlePreparationContext(battlePreparingStateData, battlePreparationComponent);
        var location = new BattleLocation(Game, context, this);
        var battleLocationName = battlePreparingStateData.BattleLocationBack.LocationName;
        Logger.Log(string.Format("Load {0} battle in {1}.", this.BattleType, battleLocationName), "BATTLE", 2);
        Game.ChangeLocation(location, battleLocationName.ToScene(), false);
    }

    protected override void LogContinueBattleSucceeded(BattleResult result)
    {
        AnalyticLogger.LogBattle(this.BattleType, result);
    }

    protected override void LogLeaveBattle()
    {
        AnalyticLogger.LogBattle(this.BattleType, BattleResult.Left);
    }

    /// <summary>
    /// Keeps the preparation state the server answered with, then enters the battle.
    /// </summary>
    protected void InitiateOperation_Succeeded(BattlePreparingStateEventArgs e)
    {
        Player.BattlePreparingStateData = e.BattlePreparingStateData;
        this.GoToBattleLocation(e.BattlePreparingStateData);
    }

    /// <summary>
    /// Gets the selected mission's id; throws when the player selected none.
    /// </summary>
    /// <param name="missionKind">The kind of mission, for the message.</param>
    protected string GetSelectedMissionId(string missionKind)
    {
        if (string.IsNullOrEmpty(this.SelectedMissionId))
        {
            throw new InvalidOperationException(missionKind + " is not selected. Can't start battle.");
        }

        return this.SelectedMissionId;
    }

    protected void OnInitiateBattleError()
    {
        var handler = this.InitiateBattleError;
        if (handler != null)
        {
            handler();
        }
    }
}
