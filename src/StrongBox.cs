/*
 * Tracks the cash that builds up in the headquarters' strong box since its last collection, and
 * collects it. The amount grows over time at the daily income rate, capped by capacity. Collect
 * applies the amount locally at once, then asks the server to clear the box; the server's reply
 * overwrites resources and the collect time. Collected is raised after each of those two updates.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Gameplay.Components;
using System;
using Dranera.PocketTroopers;

public sealed class StrongBox
{
    private const double MIN_CAPACITY_TO_GIVE = 5;

    private readonly IMilitaryBaseComponent shopComponent;
    private readonly PlayerResources resources;
    private readonly Headquarters hq;

    public StrongBox(IMilitaryBaseComponent shopComponent, PlayerResources resources, Headquarters hq, DateTime lastCollect)
    {
        LastCollect = lastCollect;
        this.shopComponent = shopComponent;
        this.resources = resources;
        this.hq = hq;
    }

    public event Action Collected;

    public DateTime LastCollect { get; private set; }

    public bool HasMoney
    {
        // A box holding less than 5 reports no money.
        get { return CurrentCashAmount >= MIN_CAPACITY_TO_GIVE; }
    }

    public double Capacity
    {
        get { return hq.GetStrongBoxCapacity(); }
    }

    public double CurrentCashAmount
    {
        get
        {
            TimeSpan timeFromLastCollecting = (ServerTime.UtcNow - LastCollect);
            double daysFromLastCollect = timeFromLastCollecting.TotalDays;
            double currentAmount = daysFromLastCollect * DayIncomeCash;

            // For example, 1.5 days at 20 per day gives 30, which a capacity of 25 caps to 25.
            return Math.Min(currentAmount, Capacity);
        }
    }

    public double DayIncomeCash
    {
        get { return hq.GetStrongBoxDayIncome(); }
    }

    public void Collect()
    {
        if (CurrentCashAmount > 0)
        {
            AnalyticLogger.LogCashIncome(AnalyticLogger.CashIncomeType.CashMachine, (int)CurrentCashAmount);
        }

        // The amount is truncated to an int, so 24.9 adds 24. LastCollect is set to now, so
        // CurrentCashAmount drops to about zero before the server request goes out.
        ProcessCollectSucceeded(resources.Money + new Money(0, (int)CurrentCashAmount), resources.SkillPoints, ServerTime.UtcNow);

        var operation = shopComponent.CleanStrongBox();
        operation.Succeeded += Collect_Succeeded;
        operation.Send();
    }

    public void UpdateCollectTime(DateTime lastCollect)
    {
        LastCollect = lastCollect;
    }

    private void Collect_Succeeded(CleanStrongBoxEventArgs e)
    {
        ProcessCollectSucceeded(e.Money, e.SkillPoints, e.LastCollect);
    }

    private void ProcessCollectSucceeded(Money money, int skillPoints, DateTime lastCollect)
    {
        resources.SetResources(money, skillPoints);
        UpdateCollectTime(lastCollect);

        OnCollected();
    }

    private void OnCollected()
    {
        if (Collected != null)
        {
            Collected();
        }
    }
}
