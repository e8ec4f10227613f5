/*
 * Keeps the recruitment field: the rookies offered for recruiting and a countdown until new ones
 * arrive. InitializeTrainingField loads the rookies and starts the timer. When the timer runs out,
 * a synchronize request is sent, and its reply reinitializes the field, repeating the cycle.
 * Recruiting and regenerating both go through the server component. Its replies overwrite local
 * resources before the army, the rookie list and analytics are updated.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Gameplay.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Unity.Scheduler;
using Dranera.PocketTroopers;

public sealed class RecruitmentField : IHasRunnables
{
    private readonly IRecruitmentFieldComponent recruitmentComponent;
    private readonly ISoldierConfiguration soldierConfiguration;
    private readonly PlayerResources resources;
    private readonly Army army;

    private List<Rookie> rookies;
    private CountdownTimer timer;

    /// <summary>
    /// Stays -1 until RecruitTrooper stores the index that the success handler looks up.
    /// </summary>
    private int selectedRookieIndex = -1;

    public RecruitmentField(PlayerResources resources, Army army, IRecruitmentFieldComponent recruitmentComponent,
        ISoldierConfiguration configuration)
    {
        this.resources = resources;
        this.army = army;
        this.recruitmentComponent = recruitmentComponent;
        soldierConfiguration = configuration;
    }

    public event Action<Soldier> SoldierCreationSucceeded;

    public event Action NewRookiesArrived;

    public IEnumerable<IRunnable> GetRunnables()
    {
        // Before the first initialization there is no timer, so no runnables are returned.
        if (timer != null)
        {
            return new[] { timer };
        }

        return new IRunnable[] { };
    }

    public ITimer NewRookiewArriveCountdown
    {
        get { return timer; }
    }

    public void InitializeTrainingField(TrainingFieldData data)
    {
        AssertUtils.NotNull(data, "data");

        rookies = new List<Rookie>(data.Rookies);
        // The timer counts down from the data's time to zero. Its completion sends the synchronize
        // request that brings the next rookies.
        timer = new CountdownTimer(data.Timer, TimeSpan.Zero);
        timer.ProcessCompleted += Timer_ProcessCompleted;

        OnNewRookiesArrived();
    }

    public List<SoldierRecruitmentData> GetSoldiersCreationData()
    {
        var soldiersCreationData = new List<SoldierRecruitmentData>();
        // The rookies list is null until InitializeTrainingField has run, so calling this earlier
        // throws.
        foreach (Rookie rookie in rookies)
        {
            SoldierRecruitmentData creationData = soldierConfiguration.GetSoldierCreationData(rookie, army.Soldiers.Length);
            soldiersCreationData.Add(creationData);
        }

        return soldiersCreationData;
    }

    public void RecruitTrooper(int rookieIndex)
    {
        // The success handler matches this index against each rookie's Index, not against list
        // position.
        selectedRookieIndex = rookieIndex;

        var operation = recruitmentComponent.RecruitSoldier(rookieIndex);
        operation.Succeeded += CreateSoldier_Succeeded;
        operation.Send();
    }

    public void GenerateRookies()
    {
        Money rookiesRegenerationCost = GetGenerateRookiesCost();
        // The cost is deducted from local money before the request is sent; subtracting from
        // Money.Zero negates it for AddMoney. The reply later overwrites money with the server's
        // values.
        resources.AddMoney(Money.Zero - rookiesRegenerationCost);

        LogRookiesRefresh(rookiesRegenerationCost);

        var o = recruitmentComponent.GenerateRookies();
        o.Succeeded += RefreshRookies_Succeeded;
        o.Send();
    }

    private void SendSynchroinizeRookiesRequest()
    {
        var o = recruitmentComponent.SynchronizeRookies();
        o.Succeeded += RefreshRookies_Succeeded;
        o.Send();
    }

    private Money GetGenerateRookiesCost()
    {
        var configProvider = new GameConfigProvider();
        RecruitingFieldConfig recruitingFieldConfig = configProvider.RecruitingFieldConfig;
        return recruitingFieldConfig.GenerateRookiesCost;
    }

    private void LogRookiesRefresh(Money cost)
    {
        AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.RescanRecruits, cost.Real);
        AnalyticLogger.LogRecruitRefresh();
    }

    private void Timer_ProcessCompleted(Runnable sender)
    {
        SendSynchroinizeRookiesRequest();
    }

    private void CreateSoldier_Succeeded(SoldierOperationEventArgs e)
    {
        // Taken before SetResources, so it holds what the server charged. For example, a virtual
        // part of 500 locally and 350 in the reply gives 150 spent.
        var spentMoney = resources.Money - e.Money;
        resources.SetResources(e.Money, e.SkillPoints);

        SoldierData soldierData = e.SoldierData;
        army.RecruitSoldier(soldierData);

        Rookie recruitedRookie = rookies.FirstOrDefault(rookie => rookie.Index == selectedRookieIndex);
        if (recruitedRookie != null)
        {
            var configProvider = new GameConfigProvider();
            if (recruitedRookie.IsVeteran)
            {
                // For a veteran, the real money spent is logged together with the class and the
                // level derived from the rookie's starting experience.
                int level = configProvider.GetLevel(recruitedRookie.InitialProfile.InitialStats.Experience);
                AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.Veterans, spentMoney.Real);
                AnalyticLogger.LogVeteranPurchase(recruitedRookie.InitialProfile.Class, level);
            }
            else
            {
                var strongBox = GameContext.Game.Player.StrongBox;
                // For a non-veteran, the virtual money spent is logged with a price from the
                // config. That price uses the strong box's daily income rounded to an int, so 12.6
                // becomes 13.
                var cost = (int)Math.Round((float)strongBox.DayIncomeCash);
                var resourcePrice = configProvider.GetResourcePrice(PlayerResourceType.Cash, spentMoney.Virtual, cost);
                AnalyticLogger.LogCashSpent(AnalyticLogger.CashSpentReason.Recruit, spentMoney.Virtual, resourcePrice.Real);
            }
        }

        rookies.Remove(recruitedRookie);

        Soldier soldier = army.GetSoldier(soldierData.Id);
        OnSoldierCreationSucceeded(soldier);

        // Logged after RecruitSoldier, so the count includes the new soldier.
        AnalyticLogger.LogTrooperPurchase(army.Soldiers.Length);
    }

    private void RefreshRookies_Succeeded(RecruitmentFieldEventArgs e)
    {
        resources.SetResources(e.Money, e.SkillPoints);

        InitializeTrainingField(e.TrainingFieldData);
    }

    private void OnSoldierCreationSucceeded(Soldier soldier)
    {
        if (SoldierCreationSucceeded != null)
        {
            SoldierCreationSucceeded(soldier);
        }
    }

    private void OnNewRookiesArrived()
    {
        if (NewRookiesArrived != null)
        {
            NewRookiesArrived();
        }
    }
}
