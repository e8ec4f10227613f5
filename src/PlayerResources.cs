/*
 * Holds the player's money and skill points and raises an event only when a value actually
 * changes. Set methods replace values, for example with server-reported balances. Add methods
 * combine amounts with the current ones. CanCoverPrice and PayPrice map each price type to the
 * balance it draws from: Gold to Money.Real, Cash to Money.Virtual, Stars to SkillPoints.
 */
using System;
using Dranera.PocketTroopers.Common;

public class PlayerResources
{
    private int currentSkillPoints;

    private Money currentMoney;

    public PlayerResources()
    {
        this.currentMoney = Money.Zero;
    }

    public event Action<MoneyEventArgs> MoneyUpdated;

    public event Action SkillPointsUpdated;

    public Money Money
    {
        get
        {
            return this.currentMoney;
        }

        // Null is rejected with an ArgumentException. Otherwise, MoneyUpdated fires only when the
        // != comparison reports a difference, and it carries both the Real and Virtual parts.
        private set
        {
            if (value == null)
            {
                throw new ArgumentException("Player's money can't be null.");
            }

            if (this.currentMoney != value)
            {
                this.currentMoney = value;
                this.OnMoneyUpdated(new MoneyEventArgs(this.currentMoney.Real, this.currentMoney.Virtual));
            }
        }
    }

    public int SkillPoints
    {
        get
        {
            return this.currentSkillPoints;
        }

        private set
        {
            if (this.currentSkillPoints != value)
            {
                this.currentSkillPoints = value;
                this.OnSkillPointsUpdated();
            }
        }
    }

    public void SetMoney(Money money)
    {
        this.Money = money;
    }

    public void SetSkillPoints(int skillPoints)
    {
        this.SkillPoints = skillPoints;
    }

    public void SetResources(Money money, int skillPoints)
    {
        this.SetMoney(money);
        this.SetSkillPoints(skillPoints);
    }

    // currencies from parameter will be added to the current ones
    public void AddMoney(Money money)
    {
        this.Money += money;
    }

    public void AddSkillPoints(int skillPoints)
    {
        this.SkillPoints += skillPoints;
    }

    public void AddResources(Money money, int skillPoints)
    {
        this.AddMoney(money);
        this.AddSkillPoints(skillPoints);
    }

    /// <summary>
    /// A zero price is coverable before the type is even looked at. RealCurrency prices are
    /// reported as coverable without checking any balance. Amount is cast to int, so any fraction
    /// is truncated. An unknown type throws an ArgumentException.
    /// </summary>
    public bool CanCoverPrice(Price price)
    {
        if (price.IsZero)
        {
            return true;
        }

        switch (price.Type)
        {
            case PriceType.RealCurrency:
                return true;

            case PriceType.Gold:
                return this.Money.Real >= (int)price.Amount;

            case PriceType.Cash :
                return this.Money.Virtual >= (int)price.Amount;

            case PriceType.Stars:
                return this.SkillPoints >= (int)price.Amount;

            default:
                throw new ArgumentException(string.Format("There is no price type {0}", price.Type));
        }
    }

    /// <summary>
    /// The check runs first, so this method either throws or deducts; it never leaves a partial
    /// change. RealCurrency has no case below, so nothing is deducted for it here.
    /// </summary>
    public void PayPrice(Price price)
    {
        if (!this.CanCoverPrice(price))
        {
            throw new InvalidOperationException("Player cannot pay the price because it cannot cover it.");
        }

        switch (price.Type)
        {
            case PriceType.Gold:
                this.SetMoney(this.Money - new Money((int)price.Amount, 0));
                break;

            case PriceType.Cash:
                this.SetMoney(this.Money - new Money(0, (int)price.Amount));
                break;

            case PriceType.Stars:
                this.SetSkillPoints(this.SkillPoints - (int)price.Amount);
                break;
        }
    }

    private void OnSkillPointsUpdated()
    {
        var handler = this.SkillPointsUpdated;

        if (handler != null)
        {
            handler();
        }
    }

    private void OnMoneyUpdated(MoneyEventArgs e)
    {
        var handler = this.MoneyUpdated;

        if (handler != null)
        {
            handler(e);
        }
    }
}
