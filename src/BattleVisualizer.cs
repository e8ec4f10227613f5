/*
 * Plays the battle's log on the grid. Start takes the battle from the current location and runs
 * the soldiers to their cells. It then opens the next wave's setup, the taunt, or the playback.
 * The playback waits for any arrangement still running and turns each log entry into a battlefield
 * action. It waits for the action flow to finish, plays the winners' victory, pauses, and then
 * opens the results or prepares and arranges the next wave. Shared state: the battle from Start,
 * the last-battle flag from each StartBattle, and the opponent squad of the last arrangement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// Plays the battle on the battlefield: it puts the squads' soldiers on the grid, plays the
/// server's battle log action by action, and then leads on to the next wave's preparation or to the
/// battle's results. It shows the log; it decides nothing.
/// </summary>
public sealed class BattleVisualizer : Singleton<BattleVisualizer>
{
    [SerializeField]
    [Tooltip("The battlefield's grid; the scene's one when not set.")]
    private Grid grid;

    [SerializeField]
    [Tooltip("Runs the actions of the log one after another; added to this object when not set.")]
    private BattleActionsFlow actionsFlow;

    [SerializeField]
    [Tooltip("Seconds the soldiers take to run to their cells.")]
    private float arrangementDuration = 1.5f;

    [SerializeField]
    [Tooltip("Distance behind its cell from which a soldier runs in.")]
    private float arrivalDistance = 6f;

    [SerializeField]
    [Tooltip("Seconds between the end of the battle and its results.")]
    private float resultsDelay = 2f;

    /// <summary>
    /// Null when the current location is not a BattleLocation; Start then returns before
    /// subscribing or starting any coroutine.
    /// </summary>
    private Battle battle;

    /// <summary>
    /// Set by each StartBattle call and read only after the log has played, to choose between the
    /// results and the next wave.
    /// </summary>
    private bool isLastBattle;

    private float speedUpMultiplier = 1f;

    /// <summary>
    /// Compared with the battle's current opponent squad to detect a new wave; null before the
    /// first arrangement, so that arrangement never counts the opponent as new.
    /// </summary>
    private BattleSquad arrangedOpponentSquad;

    /// <summary>
    /// Raised when the soldiers stand in their cells.
    /// </summary>
    public event Action SoldiersArranged;

    /// <summary>
    /// Gets a value indicating whether the soldiers are running to their cells.
    /// </summary>
    public bool IsSoldiersArrangementInProgress { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the log is being played.
    /// </summary>
    public bool IsBattleInProgress { get; private set; }

    /// <summary>
    /// Gets or sets how many times faster than normal the battle plays.
    /// </summary>
    public float SpeedUpMultiplier
    {
        get
        {
            return speedUpMultiplier;
        }

        set
        {
            // Zero or negative values fall back to 1, e.g. setting 0 or -2 plays at normal speed.
            speedUpMultiplier = value > 0f ? value : 1f;
        }
    }

    private Grid BattleGrid
    {
        // Evaluated on each use, so a grid set in the inspector wins and otherwise the scene's
        // instance is looked up every time.
        get { return grid != null ? grid : Grid.Instance; }
    }

    /// <summary>
    /// Plays the log of the wave, then leads on to the next wave's preparation or, after the last
    /// wave, to the results.
    /// </summary>
    public void StartBattle(SimulationInfo simulationInfo, bool isLastOrSingleBattle)
    {
        isLastBattle = isLastOrSingleBattle;
        // Runs as a coroutine of this behaviour, so Unity stops it if the object is destroyed or
        // deactivated.
        StartCoroutine(PlayBattleCoroutine(simulationInfo));
    }

    /// <summary>
    /// Plays the battle once the taunt shown before it is over.
    /// </summary>
    public void ContinueAfterTaunt()
    {
        // The progress check keeps a call made during play from starting a second playback; the
        // stored log is always played as the last wave, so the results follow it.
        if (battle != null && battle.CurrentSimulationInfo != null && !IsBattleInProgress)
        {
            MenuScreensController.Battle.ShowBattleVisualization();
            StartBattle(battle.CurrentSimulationInfo, true);
        }
    }

    private void Start()
    {
        // The as-cast gives null for any other location type, as it does for a null location.
        var location = GameContext.Game.CurrentLocation as BattleLocation;
        battle = location != null ? location.Battle : null;
        if (battle == null || BattleGrid == null)
        {
            return;
        }

        if (actionsFlow == null)
        {
            // Added at run time, so actionsFlow is set for every later playback.
            actionsFlow = gameObject.AddComponent<BattleActionsFlow>();
        }

        // Unsubscribed in OnDestroy; any soldier added to the player's squad later gets a view if
        // the grid has none for it.
        battle.PlayerSquad.SoldierAdded += PlayerSquad_SoldierAdded;
        StartCoroutine(BeginCoroutine());
    }

    private void OnDestroy()
    {
        if (battle != null)
        {
            battle.PlayerSquad.SoldierAdded -= PlayerSquad_SoldierAdded;
        }
    }

    private IEnumerator BeginCoroutine()
    {
        // Arrangement comes first in every branch, so the soldiers stand in their cells before any
        // screen opens.
        yield return ArrangeSoldiersCoroutine();

        if (battle.CurrentSimulationInfo == null)
        {
            // A live battle starts with the preparation of its first wave.
            MenuScreensController.Battle.ShowMultiwaveBattleSetup();
        }
        else if (battle.Settings != null && battle.Settings.Taunt.HasValue)
        {
            // Playback waits here; ContinueAfterTaunt starts it later with the same stored log.
            MenuScreensController.Battle.ShowTaunt();
        }
        else
        {
            MenuScreensController.Battle.ShowBattleVisualization();
            StartBattle(battle.CurrentSimulationInfo, true);
        }
    }

    private IEnumerator PlayBattleCoroutine(SimulationInfo simulationInfo)
    {
        // Polls once per frame, so a wave started while soldiers still run in begins only after
        // they arrive.
        while (IsSoldiersArrangementInProgress)
        {
            yield return null;
        }

        if (simulationInfo != null && simulationInfo.BattleInfo != null)
        {
            // Soldiers that joined for this wave, such as friends' reinforcements, take the field.
            AddMissingViews(simulationInfo.BattleInfo);
        }

        // These flags are set before the flow starts and cleared after it ends; IsBattleInProgress
        // also blocks ContinueAfterTaunt meanwhile.
        IsBattleInProgress = true;
        battle.IsRunning = true;
        BattleGrid.IsConfrontationInProgress = true;
        foreach (var soldier in BattleGrid.AliveSoldiers)
        {
            soldier.SetEnabledIngameInteraction(true);
        }

        bool isFlowFinished = false;
        Action flowFinished = () => isFlowFinished = true;
        // Subscribing before StartExecution means a flow that reports Finished during that call,
        // e.g. with no actions, still ends the wait loop.
        actionsFlow.Finished += flowFinished;
        actionsFlow.Initialize(CreateActions(simulationInfo));
        actionsFlow.StartExecution();
        while (!isFlowFinished)
        {
            yield return null;
        }

        // Removes the same delegate instance, so handlers from earlier waves don't pile up on the
        // reused flow.
        actionsFlow.Finished -= flowFinished;
        BattleGrid.IsConfrontationInProgress = false;
        battle.IsRunning = false;
        IsBattleInProgress = false;
        PlayVictory();

        // WaitForSeconds runs on scaled time, so a changed time scale changes this pause too.
        yield return new WaitForSeconds(resultsDelay);

        if (isLastBattle)
        {
            MenuScreensController.Battle.ShowBattleEndReward();
        }
        else
        {
            // The next battle is prepared before arrangement so its opponent squad is the one
            // compared with arrangedOpponentSquad.
            battle.PrepareNextBattle();
            yield return ArrangeSoldiersCoroutine();
            MenuScreensController.Battle.ShowMultiwaveBattleSetup();
        }
    }

    /// <summary>
    /// Turns the log into the battlefield's actions.
    /// </summary>
    private IEnumerable<IExecutable> CreateActions(SimulationInfo simulationInfo)
    {
        var actions = new List<IExecutable>();
        if (simulationInfo == null || simulationInfo.ActionsLog == null)
        {
            // Null info or log gives an empty list; the flow still runs and the steps after it
            // still follow.
            return actions;
        }

        foreach (var log in simulationInfo.ActionsLog)
        {
            // Entries that give no action are dropped, so the flow holds only playable steps.
            IExecutable action = CreateAction(log);
            if (action != null)
            {
                actions.Add(action);
            }
        }

        return actions;
    }

    private IExecutable CreateAction(ActionLog log)
    {
        if (log == null || log.Actor == null)
        {
            return null;
        }

        Grid field = BattleGrid;
        // The log names no attack type: its attacks are the weapons' primary attacks.
        WeaponAttackType attackType = WeaponAttackType.Primary;
        // Log names not handled here give null and are skipped.
        switch (log.Name)
        {
            case ActionName.RifleAttack:
                return new DistantAttackAction(log.Actor, field, log.Name, GetVictimView(log), log.Damage, log.Weapon, attackType);

            case ActionName.KnifeAttack:
            {
                BattleSoldierView actor = field.GetSoldier(log.Actor);
                BattleSoldierView victim = GetVictimView(log);
                // Both views are needed for the start and end cells of the melee move; without
                // either the step is skipped.
                if (actor == null || victim == null)
                {
                    return null;
                }

                return new MeleeAttackCompositeAction(
                    log.Actor, field, victim.Identity, actor.PositionOnGrid, victim.PositionOnGrid, log.Damage, log.Name, log.Weapon, attackType);
            }

            case ActionName.GrenadeHit:
            {
                BattleSoldierView victim = GetVictimView(log);
                BattleSoldierView actor = field.GetSoldier(log.Actor);
                // The actor view's current weapon is preferred; the logged weapon is used when the
                // actor has no view.
                WeaponName executorWeapon = actor != null ? actor.CurrentWeapon : log.Weapon;
                return new GrenadeAttackCompositeAction(
                    log.Actor, field, victim != null ? victim.Identity : null, log.Damage, log.Name, log.Weapon, executorWeapon, attackType);
            }

            case ActionName.Teleportation:
            {
                // Missing coordinates read as 0, e.g. a log without PositionX and PositionY
                // targets cell (0, 0).
                var target = new Position(GetInt(log, LogKey.PositionX), GetInt(log, LogKey.PositionY));
                BattleSoldierView victim = GetVictimView(log);
                // Without a victim the soldier looks one unit past the target cell along world
                // forward.
                Vector3 lookAt = victim != null ? victim.transform.position : field.GetCellPosition(target) + Vector3.forward;
                return new TeleportationAction(log.Actor, field, log.Name, target, Vector3.zero, lookAt);
            }

            case ActionName.Regeneration:
                return new RegenerationAction(log.Actor, field, log.Name, GetInt(log, LogKey.Amount));

            case ActionName.RichEffectVisualization:
                return new RichEffectVisualizationAction(log.Actor, field, log.Name, GetInt(log, LogKey.Amount));

            case ActionName.ParameterBonusApply:
                // The stored integer is cast straight to BaseParameter.
                return new ApplyParameterBonusAction(log.Actor, field, log.Name, (BaseParameter)GetInt(log, LogKey.Parameter), GetInt(log, LogKey.Amount));

            default:
                return null;
        }
    }

    private BattleSoldierView GetVictimView(ActionLog log)
    {
        // Only the first damage item names the victim; otherwise both TargetId and TargetCamp must
        // be present.
        if (log.Damage != null && log.Damage.Items != null && log.Damage.Items.Count > 0)
        {
            return BattleGrid.GetSoldier(log.Damage.Items[0].Victim);
        }

        if (log.Parameters != null && log.Parameters.ContainsKey(LogKey.TargetId) && log.Parameters.ContainsKey(LogKey.TargetCamp))
        {
            var camp = (Camp)GetInt(log, LogKey.TargetCamp);
            return BattleGrid.GetSoldier(new SoldierIdentity(GetInt(log, LogKey.TargetId), camp));
        }

        return null;
    }

    private static int GetInt(ActionLog log, LogKey key)
    {
        object value;
        // A missing parameter map, a missing key and a null value all read as 0.
        if (log.Parameters == null || !log.Parameters.TryGetValue(key, out value) || value == null)
        {
            return 0;
        }

        if (value is string)
        {
            int parsed;
            // Parsed in the current culture; text that fails to parse gives 0, e.g. "12" gives 12
            // and "abc" gives 0.
            return int.TryParse((string)value, out parsed) ? parsed : 0;
        }

        // Boxed numbers convert with invariant culture; a double is rounded to the nearest even
        // integer, e.g. 2.5 gives 2.
        return Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Puts every soldier of both squads on the field, the new ones running in to their cells, and
    /// takes off the field the soldiers of squads no longer fighting.
    /// </summary>
    private IEnumerator ArrangeSoldiersCoroutine()
    {
        // Set first, so a playback started meanwhile waits in its loop until this arrangement
        // ends.
        IsSoldiersArrangementInProgress = true;
        Grid field = BattleGrid;

        var squads = new[] { battle.PlayerSquad, battle.OpponentSquad }.Where(s => s != null).ToList();
        // Identities of every soldier of either squad, alive or dead; a grid view whose identity
        // is not among them is removed.
        var identities = new HashSet<SoldierIdentity>(squads.SelectMany(s => s.Soldiers).Select(s => s.Identity));

        // A new wave brings a new opponent squad, whose soldiers may reuse the ids of the last
        // wave's: the last wave's opponents all leave the field.
        bool isNewOpponent = arrangedOpponentSquad != null && arrangedOpponentSquad != battle.OpponentSquad;
        // Null when the opponent is unchanged; a view's camp never equals null, so no view is
        // removed for its camp alone.
        Camp? oldOpponentCamp = isNewOpponent ? arrangedOpponentSquad.Camp : (Camp?)null;
        arrangedOpponentSquad = battle.OpponentSquad;
        // Walks a copy of the views, because soldiers are removed from the grid inside the loop.
        foreach (var view in field.Soldiers.ToList())
        {
            if (view == null || !identities.Contains(view.Identity) || view.Identity.Camp == oldOpponentCamp)
            {
                field.RemoveSoldier(view);
                // Null entries are only taken off the grid; real views also release their soul and
                // their object is destroyed.
                if (view != null)
                {
                    view.ReleaseSoul();
                    Destroy(view.gameObject);
                }
            }
        }

        bool anyRunning = false;
        foreach (var squad in squads)
        {
            foreach (var soldier in squad.Soldiers)
            {
                BattleSoldierView view = field.GetSoldier(soldier.Identity);
                Vector3 cell = field.GetCellPosition(soldier.InitialPosition);
                Vector3 facing = GetFacing(squad);
                if (view == null)
                {
                    view = SoldierAssembler.CreateBattleSoldier(soldier);
                    field.AddSoldier(view);
                    // A new view starts arrivalDistance behind its cell, against its facing: with
                    // the default of 6, six units behind, and then runs in.
                    view.transform.position = cell - facing * arrivalDistance;
                }

                // Each arrangement resets the position to the initial cell, so every wave starts
                // from the starting cells.
                soldier.CurrentPosition = soldier.InitialPosition;
                // Dead soldiers and soldiers already within 0.01 of their cell are placed at once
                // rather than run.
                if (soldier.IsAlive && Vector3.Distance(view.transform.position, cell) > 0.01f)
                {
                    view.Run(new[] { view.transform.position, cell }, true, arrangementDuration);
                    anyRunning = true;
                }
                else
                {
                    view.transform.position = cell;
                }
            }
        }

        if (anyRunning)
        {
            // One wait covers every runner, since each of them runs for the same duration.
            yield return new WaitForSeconds(arrangementDuration);
        }

        foreach (var squad in squads)
        {
            Vector3 facing = GetFacing(squad);
            foreach (var soldier in squad.Soldiers)
            {
                BattleSoldierView view = field.GetSoldier(soldier.Identity);
                if (view != null)
                {
                    // Facing is set after the run, so each soldier ends up turned toward the other
                    // side whatever way it ran.
                    view.transform.rotation = Quaternion.LookRotation(facing);
                }
            }
        }

        IsSoldiersArrangementInProgress = false;
        var handler = SoldiersArranged;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// The player's squad faces along the grid's rows, the opponent the other way.
    /// </summary>
    private Vector3 GetFacing(BattleSquad squad)
    {
        Vector3 forward = BattleGrid.transform.forward;
        // Every squad other than the player's, the opponent included, faces against the grid's
        // forward.
        return squad == battle.PlayerSquad ? forward : -forward;
    }

    /// <summary>
    /// Gives each soldier of either squad that has no view one at its current cell, without running
    /// in.
    /// </summary>
    private void AddMissingViews(BattleInfo battleInfo)
    {
        foreach (var squad in new[] { battle.PlayerSquad, battle.OpponentSquad })
        {
            if (squad == null)
            {
                continue;
            }

            foreach (var soldier in squad.Soldiers)
            {
                if (BattleGrid.GetSoldier(soldier.Identity) == null)
                {
                    AddView(squad, soldier);
                }
            }
        }
    }

    private void AddView(BattleSquad squad, BattleSoldier soldier)
    {
        BattleSoldierView view = SoldierAssembler.CreateBattleSoldier(soldier);
        BattleGrid.AddSoldier(view);
        view.transform.position = BattleGrid.GetCellPosition(soldier.CurrentPosition);
        view.transform.rotation = Quaternion.LookRotation(GetFacing(squad));
    }

    private void PlayVictory()
    {
        if (battle.PlayerSquad == null || battle.OpponentSquad == null)
        {
            return;
        }

        // The winner stays null when both squads or neither squad is defeated, and then no victory
        // plays.
        BattleSquad winner = null;
        if (battle.OpponentSquad.IsDefeated && !battle.PlayerSquad.IsDefeated)
        {
            winner = battle.PlayerSquad;
        }
        else if (battle.PlayerSquad.IsDefeated && !battle.OpponentSquad.IsDefeated)
        {
            winner = battle.OpponentSquad;
        }

        if (winner == null)
        {
            return;
        }

        foreach (var soldier in winner.AliveSoldiers)
        {
            BattleSoldierView view = BattleGrid.GetSoldier(soldier.Identity);
            if (view != null)
            {
                view.Victory();
            }
        }
    }

    private void PlayerSquad_SoldierAdded(BattleSoldier soldier)
    {
        // The check keeps a soldier already on the grid, e.g. one placed by an arrangement, from
        // getting a second view.
        if (BattleGrid.GetSoldier(soldier.Identity) == null)
        {
            AddView(battle.PlayerSquad, soldier);
        }
    }
}
