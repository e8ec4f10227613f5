/*
 * Sends continue and leave requests for a mission through the injected mission component. It turns
 * their replies into profile updates, analytics and public events. ContinueBattle attaches success
 * and failure handlers and then sends. On success, results are logged only on the last wave.
 * BattleLogReceived is raised next, then the wave reward is applied to the profile, and last the
 * virtual hook runs for subclasses. LeaveBattle clears the player's current mission data right
 * after sending rather than in its success handler. Subclasses provide the two analytics methods.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers;

public abstract class BattleLauncher : IBattleLauncher
{
    private readonly IMissionComponent missionComponent;

    protected BattleLauncher(Game game, IMissionComponent missionComponent)
    {
        Game = game;
        this.missionComponent = missionComponent;
    }

    public event Action<BattleLogReceivedEventArgs> BattleLogReceived;

    public event Action BattleContinueFailed;

    protected Game Game { get; private set; }

    protected Player Player
    {
        get { return Game.Player; }
    }

    /// <summary>
    /// Handlers are attached before Send so the reply is delivered to them; a failure only raises
    /// BattleContinueFailed and changes no state.
    /// </summary>
    public void ContinueBattle(IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> defaultTargets)
    {
        var operation = missionComponent.ContinueMission(defaultTargets);
        operation.Succeeded += MissionComponent_ContinueMissionSucceeded;
        operation.Failed += MissionComponent_ContinueOperationFailed;
        operation.Send();
    }

    public void LeaveBattle()
    {
        var operation = missionComponent.LeaveMission();
        operation.Succeeded += MissionComponent_LeaveMissionSucceeded;
        operation.Send();

        // This runs whether or not the leave request later succeeds; only the success path updates
        // the profile from the server reply.
        Player.ClearCurrentMissionData();
    }

    protected virtual void ContinueMissionSucceededEventHandler(PlayerProfileData profileData, BattleData battleData)
    {
    }

    /// <summary>
    /// A wave counts as the last one when the profile carries no battle-preparing state for a
    /// following wave.
    /// </summary>
    protected bool IsLastWave(PlayerProfileData profileData)
    {
        return profileData.BattlePreparingStateData == null;
    }

    protected bool IsWinWave(BattleData battleData)
    {
        return battleData.BattleResult == BattleResult.Win;
    }

    protected abstract void LogContinueBattleSucceeded(BattleResult result);

    protected abstract void LogLeaveBattle();

    private void MissionComponent_ContinueMissionSucceeded(BattleLogReceivedEventArgs e)
    {
        var battleData = e.BattleData;
        var profile = e.Profile;

        // The battle result and the total reward are logged once per mission, on the final wave,
        // not for each wave.
        if (IsLastWave(profile))
        {
            LogContinueBattleSucceeded(battleData.BattleResult);
            LogIncomeResources(battleData.TotalReward);
        }

        // Listeners of BattleLogReceived run before the reward is applied to the player; the
        // subclass hook runs last and sees the updated player.
        OnBattleLogReceived(e);
        UpdatePlayerProfile(profile, battleData.Reward);
        ContinueMissionSucceededEventHandler(profile, battleData);
    }

    /// <summary>
    /// Each currency is logged separately and only when its amount is positive, so a reward of zero
    /// money produces no money event.
    /// </summary>
    private void LogIncomeResources(PlayerReward totalReward)
    {
        int realMoney = totalReward.Money.Real;
        if (realMoney > 0)
        {
            AnalyticLogger.LogCoinsIncome(AnalyticLogger.CoinsIncomeType.MissionReward, realMoney);
        }

        int skillPoints = totalReward.SkillPoints;
        if (skillPoints > 0)
        {
            AnalyticLogger.LogStarsIncome(AnalyticLogger.StarsIncomeType.MissionReward, skillPoints);
        }

        int virtualMoney = totalReward.Money.Virtual;
        if (virtualMoney > 0)
        {
            AnalyticLogger.LogCashIncome(AnalyticLogger.CashIncomeType.MissionReward, virtualMoney);
        }
    }

    private void MissionComponent_ContinueOperationFailed()
    {
        OnBattleContinueFailed();
    }

    private void UpdatePlayerProfile(PlayerProfileData profile, PlayerReward battleReward)
    {
        // A non-empty subscription id on the wave reward means VIP was granted in this battle. The
        // subscription data is kept in the battle VIP reward storage. If the player's subscription
        // is not active, the data is removed from the profile before Player.Update.
        bool isVipReceived = String.IsNullOrEmpty(battleReward.VipSubscriptionId) == false;
        if (isVipReceived)
        {
            Game.BattleVipRewardStorage.AddVipReward(profile.VipSubscriptionData);

            if (Player.VipSubscription.IsActive == false)
            {
                profile.VipSubscriptionData = null;
            }
        }

        Player.Update(profile);
    }

    private void MissionComponent_LeaveMissionSucceeded(PlayerEventArgs e)
    {
        LogLeaveBattle();
        Player.Update(e.PlayerProfileData);
    }

    private void OnBattleLogReceived(BattleLogReceivedEventArgs e)
    {
        // The delegate is copied to a local first so a subscriber removed between the null check
        // and the call cannot cause a null call.
        var handler = BattleLogReceived;

        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnBattleContinueFailed()
    {
        var handler = BattleContinueFailed;

        if (handler != null)
        {
            handler();
        }
    }
}
