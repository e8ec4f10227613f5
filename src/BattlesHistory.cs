/*
 * Keeps the player's battle reports from a history component and drives revenge battles, replays,
 * opponent lookups and defense reward collection. IsHistoryUpToDate becomes true only when reports
 * load. Revenge, replay, reward collection, an arena battle, login and registration set it back to
 * false. NewAttacksCount comes from login, is reset to zero by registration and by a report load,
 * and raises its event only on a change. A revenge needs GetOpponent first, because that stores
 * the SelectedBattleId which InitiateBattle reads. A successful revenge continues straight into
 * the battle through the base class.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers;

public sealed class BattlesHistory : BattleLauncher, IBattleHistory, IBattleInitiator
{
    private readonly Arena arena;
    private readonly IBattlesHistoryComponent battlesHistoryComponent;
    private int newAttacksCount;

    public BattlesHistory(
        Game game, 
        Arena arena, 
        IBattlesHistoryComponent battlesHistoryComponent, 
        AuthorizationController authorizationController) : base(game, battlesHistoryComponent)
    {
        this.arena = arena;
        this.battlesHistoryComponent = battlesHistoryComponent;
        // These subscriptions keep the freshness flag and the new-attack count in step with
        // battles and sign-ins started elsewhere.
        arena.InitiateBattleSucceeded += Arena_InitiateBattleSucceeded;
        authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        authorizationController.RegistrationSucceeded += AuthorizationController_RegistrationSucceeded;
    }

    public event Action OpponentHasShieldError;

    public event Action BattlesHistoryLoaded;

    public event Action<OpponentData> OpponentReceivedSuccessfully;

    public event Action BattleReplayLoadedSuccessfully;

    public event Action NewAttacksCountUpdated;

    public event Action InitiateBattleError;

    public bool IsHistoryUpToDate { get; private set; }

    public int NewAttacksCount
    {
        get
        {
            return newAttacksCount;
        }

        // The comparison makes NewAttacksCountUpdated fire only on a real change: if the count is
        // 3 and a login reports 3 again, no event is raised.
        private set
        {
            if (newAttacksCount != value)
            {
                newAttacksCount = value;
                OnNewAttacksCountUpdated();
            }
        }
    }

    /// <summary>
    /// Assigned only when reports load, so this stays null until the first successful LoadHistory.
    /// </summary>
    public IEnumerable<BattleReport> BattleReports { get; private set; }

    /// <summary>
    /// Set only by GetOpponent and read by InitiateBattle.
    /// </summary>
    public string SelectedBattleId { get; private set; }

    public void LoadHistory()
    {
        Logger.Log("Loading History", "BATTLE");
        var operation = battlesHistoryComponent.GetBattlesReports();
        operation.Succeeded += BattlesHistoryComponent_GetBattlesReportsSucceeded;
        operation.Send();
    }

    public void InitiateBattle()
    {
        // A revenge without a selected battle is rejected before any request is sent.
        if (string.IsNullOrEmpty(SelectedBattleId))
        {
            throw new InvalidOperationException("Battle ID is not specified. Can't start battle.");
        }

        var operation = battlesHistoryComponent.InitiateRevenge(SelectedBattleId);
        operation.Succeeded += BattlesHistoryComponent_InitiateRevengeSucceeded;
        // Revenge reports two kinds of failure separately, a general initiate error and an
        // opponent shield, and each is forwarded to its own public event.
        operation.InitiateBattleError += BattlesHistoryComponent_InitiateBattleError;
        operation.OpponentHasShieldError += BattlesHistoryComponent_OpponentHasShieldError;
        operation.Send();
    }

    public void ReplayBattle(string battleId)
    {
        var operation = battlesHistoryComponent.ReplayBattle(battleId);
        operation.Succeeded += BattlesHistoryComponent_ReplayBattleSucceeded;
        operation.Send();
    }

    public void GetOpponent(string opponentId, string battleId)
    {
        // The battle id is stored before the request, so it stays selected even if the opponent
        // lookup fails.
        SelectedBattleId = battleId;
        GetOpponentOperation operation = battlesHistoryComponent.GetOpponent(opponentId);
        operation.Succeeded += BattlesHistoryComponent_GetOpponentSucceeded;
        operation.OpponentHasShieldError += BattlesHistoryComponent_OpponentHasShieldError;
        operation.Send();
    }

    public void CollectDefenseReward(string battleId)
    {
        var operation = battlesHistoryComponent.CollectDefenseReward(battleId);
        operation.Succeeded += CommunicationComponent_CollectDefenseRewardSucceeded;
        operation.Send();

        // The reward is added locally from the cached report right after sending. When the reply
        // arrives, its success handler replaces the resources with the server's totals.
        // CollectReward throws ArgumentException if the id is not among the loaded reports, but
        // only after the request has gone out.
        IsHistoryUpToDate = false;
        CollectReward(battleId);
    }

    protected override void ContinueMissionSucceededEventHandler(PlayerProfileData profileData, BattleData battleData)
    {
        // After a continue succeeds, the arena moves to the battle location for first-time
        // playback instead of a replay.
        arena.GoToBattleLocation(battleData, BattlePlaybackType.FirstTime);
    }

    protected override void LogContinueBattleSucceeded(BattleResult result)
    {
        AnalyticLogger.LogBattle(BattleType.BattleReport, result);
    }

    protected override void LogLeaveBattle()
    {
        AnalyticLogger.LogBattle(BattleType.BattleReport, BattleResult.Surrender);
    }

    private void CollectReward(string battleId)
    {
        var battleReport = GetBattleReport(battleId);
        Player.Resources.AddMoney(battleReport.DefenseReward);
        AnalyticLogger.LogCoinsIncome(AnalyticLogger.CoinsIncomeType.Defence, battleReport.DefenseReward.Real);
    }

    /// <summary>
    /// Linear search by id that returns the first match and throws if no report carries that id.
    /// </summary>
    private BattleReport GetBattleReport(string battleId)
    {
        foreach (var battleReport in BattleReports)
        {
            if (battleReport.BattleId == battleId)
            {
                return battleReport;
            }
        }

        throw new ArgumentException(string.Format("There is no battle in battle reports with id {0}", battleId));
    }

    private void OnInitiateBattleError()
    {
        var handler = InitiateBattleError;

        if (handler != null)
        {
            handler();
        }
    }

    private void OnOpponentHasShieldError()
    {
        var handler = OpponentHasShieldError;

        if (handler != null)
        {
            handler();
        }
    }

    private void OnBattlesHistoryLoaded()
    {
        var handler = BattlesHistoryLoaded;

        if (handler != null)
        {
            handler();
        }
    }

    private void OnOpponentReceivedSuccessfully(OpponentData opponentData)
    {
        var handler = OpponentReceivedSuccessfully;

        if (handler != null)
        {
            handler(opponentData);
        }
    }

    private void BattlesHistoryComponent_InitiateRevengeSucceeded(BattlePreparingStateEventArgs e)
    {
        IsHistoryUpToDate = false;
        // An empty dictionary means no default targets; the revenge then reuses the base class
        // continue flow and its logging and profile update.
        ContinueBattle(new Dictionary<SoldierIdentity, SoldierIdentity>());
    }

    private void BattlesHistoryComponent_OpponentHasShieldError()
    {
        OnOpponentHasShieldError();
    }

    private void BattlesHistoryComponent_InitiateBattleError()
    {
        OnInitiateBattleError();
    }

    private void BattlesHistoryComponent_ReplayBattleSucceeded(BattleData battleData)
    {
        // Order: the replay is logged, history is marked stale, listeners are told the replay
        // loaded, and only then does the arena switch to replay playback.
        AnalyticLogger.LogReplay(AnalyticLogger.ReplaySource.BattleReports);
        IsHistoryUpToDate = false;
        OnBattleReplayLoadedSuccessfully();
        arena.GoToBattleLocation(battleData, BattlePlaybackType.Replay);
    }

    private void BattlesHistoryComponent_GetBattlesReportsSucceeded(BattlesReportsReceivedEventArgs e)
    {
        BattleReports = e.BattlesReports;
        IsHistoryUpToDate = true;
        // Loading the history counts as viewing it, so the new-attack counter drops to zero.
        NewAttacksCount = 0;
        OnBattlesHistoryLoaded();
    }

    private void BattlesHistoryComponent_GetOpponentSucceeded(OpponentData opponentData)
    {
        OnOpponentReceivedSuccessfully(opponentData);
    }

    private void CommunicationComponent_CollectDefenseRewardSucceeded(PlayerResourcesEventArgs e)
    {
        // Server values replace the locally added defense reward, so local and server totals match
        // after the reply.
        Player.Resources.SetResources(e.Money, e.SkillPoints);
    }

    private void Arena_InitiateBattleSucceeded(BattlePreparingStateEventArgs e)
    {
        IsHistoryUpToDate = false;
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        IsHistoryUpToDate = false;
        // Login supplies the number of new reports, shown as the new-attack count until the
        // history is loaded.
        NewAttacksCount = e.NewReportsCount;
    }

    private void AuthorizationController_RegistrationSucceeded(RegistrationSucceededEventArgs e)
    {
        IsHistoryUpToDate = false;
        NewAttacksCount = 0;
    }

    private void OnBattleReplayLoadedSuccessfully()
    {
        var handler = BattleReplayLoadedSuccessfully;

        if (handler != null)
        {
            handler();
        }
    }

    private void OnNewAttacksCountUpdated()
    {
        var handler = NewAttacksCountUpdated;

        if (handler != null)
        {
            handler();
        }
    }
}
