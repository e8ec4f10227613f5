/*
 * Stores the player's gold multiplier and scales the Real part of money and rewards by it, leaving
 * the Virtual part unchanged. The value defaults to 1. Comparisons use a 0.001 tolerance both to
 * treat a multiplier as "no multiplier" and to decide whether an update is a real change. Rounding
 * is always upward, so multiplying and then demultiplying can overshoot the starting amount.
 */
using System;
using Dranera.PocketTroopers.Common;

public class RevenueMultiplier
{
    private const double EPSILON = 0.001;

    private const double DEFAULT_MULTIPLIER_VALUE = 1;

    /// <summary>
    /// The default is applied through SetData, so construction does not raise Updated.
    /// </summary>
    public RevenueMultiplier()
    {
        this.SetData(DEFAULT_MULTIPLIER_VALUE);
    }

    public event Action Updated;

    public double GoldMultiplierValue { get; private set; }

    public string FormatedGoldMultiplier
    {
        get
        {
            // For example, a multiplier of 1.5 gives "x1.5", while 1 or anything within 0.001 of 1
            // gives an empty string.
            if (this.IsMultiply)
            {
                return string.Format("x{0}", this.GoldMultiplierValue);
            }

            return string.Empty;
        }
    }

    public bool IsMultiply
    {
        get
        {
            return Math.Abs(this.GoldMultiplierValue - 1) > EPSILON;
        }
    }

    /// <summary>
    /// Multiplies in decimal and rounds up. For example, 101 gold at 1.5 gives 151.5, which becomes
    /// 152.
    /// </summary>
    public static int MultiplyGold(int goldValue, double multipler)
    {
        return (int)Math.Ceiling((decimal)goldValue * (decimal)multipler);
    }

    /// <summary>
    /// The division runs in double and rounds up, so it is not an exact inverse. For example, 152
    /// at 1.5 gives 101.33, which becomes 102, not 101.
    /// </summary>
    public int DemultiplyGold(int goldValue)
    {
        if (this.IsMultiply)
        {
            return (int)Math.Ceiling(goldValue / this.GoldMultiplierValue);
        }

        return goldValue;
    }

    /// <summary>
    /// A multiplier within 0.001 of zero is replaced by 1, so gold is never scaled down to nothing
    /// by a missing value; negative values pass through unchanged.
    /// </summary>
    public void SetData(double goldMultiplier)
    {
        var multipler = Math.Abs(goldMultiplier) > EPSILON ? goldMultiplier : 1;
        this.GoldMultiplierValue = multipler;
    }

    /// <summary>
    /// Only a change larger than the tolerance is applied and raises Updated. For example, 1.0005
    /// against 1 is ignored.
    /// </summary>
    public void UpdateData(double goldMultiplier)
    {
        if (Math.Abs(goldMultiplier - this.GoldMultiplierValue) > EPSILON)
        {
            this.SetData(goldMultiplier);
            this.OnUpdated();
        }
    }

    /// <summary>
    /// Returns a new reward and leaves the input unchanged; only Money.Real is scaled.
    /// </summary>
    public PlayerReward MultiplyReward(PlayerReward reward)
    {
        var newMoney = this.MultiplyMoney(reward.Money);

        var newReward = this.CopyPlayerReward(reward);
        newReward.Money = newMoney;

        return newReward;
    }

    public Money MultiplyMoney(Money money)
    {
        var newReal = this.MultiplyGold(money.Real);
        return new Money(newReal, money.Virtual);
    }

    public int MultiplyGold(int goldValue)
    {
        return MultiplyGold(goldValue, this.GoldMultiplierValue);
    }

    /// <summary>
    /// Skills and reward bonuses are added item by item into the new reward's own collections
    /// rather than assigned from the source.
    /// </summary>
    private PlayerReward CopyPlayerReward(PlayerReward playerReward)
    {
        var reward = new PlayerReward
        {
            GameRating = playerReward.GameRating,
            Money = playerReward.Money,
            SkillPoints = playerReward.SkillPoints,
            VipSubscriptionId = playerReward.VipSubscriptionId
        };

        foreach (var skill in playerReward.Skills)
        {
            reward.Skills.Add(skill);
        }

        foreach (var bonus in playerReward.Metadata.RewardBonuses)
        {
            reward.Metadata.AddRewardBonus(bonus);
        }

        return reward;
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
