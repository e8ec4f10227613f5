using System;
using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The basic exchange rates and prices. Gold buys cash at CashPerGold, or at the rate that buys
    /// a whole day income for DayIncomeGoldPrice gold when that gives more cash.
    /// </summary>
    public sealed class BasicPricesConfig
    {
        public int CashPerGold { get; set; }

        public int DayIncomeGoldPrice { get; set; }

        public int SkillPointsPerGold { get; set; }

        /// <summary>
        /// The minutes of a timer that one gold skips.
        /// </summary>
        public int TimerMinutesPerGold { get; set; }

        /// <summary>
        /// The price of a soldier by the size of the army he joins; the last price stands for every
        /// larger army.
        /// </summary>
        public IList<Money> SoldierPrices { get; set; }

        public Money VeteranSoldierPrice { get; set; }

        /// <summary>
        /// The price of each renaming, from the first; the last price stands for every later one.
        /// </summary>
        public IList<Money> PlayerRenamePrices { get; set; }

        /// <summary>
        /// The skill points that open a new skill slot.
        /// </summary>
        public int NewSkillPrice { get; set; }

        /// <summary>
        /// The skill points each weight point of a sold skill gives.
        /// </summary>
        public double SkillSellPricePerWeight { get; set; }

        /// <summary>
        /// The part, in percent, of the sell price that a broken skill gives.
        /// </summary>
        public int BrokenSkillSellPricePercent { get; set; }

        /// <summary>
        /// The gold that buys the cash.
        /// </summary>
        public int GetCashPriceInGold(int cashAmount, int dayIncomeCash)
        {
            return (int)Math.Ceiling((double)cashAmount / this.GetCashPerGold(dayIncomeCash));
        }

        /// <summary>
        /// The cash that the gold buys.
        /// </summary>
        public int GetGoldPriceInCash(int goldAmount, int dayIncomeCash)
        {
            return goldAmount * this.GetCashPerGold(dayIncomeCash);
        }

        public int GetSkillPointsPriceInGold(int skillPointsAmount)
        {
            return (int)Math.Ceiling((double)skillPointsAmount / this.SkillPointsPerGold);
        }

        /// <summary>
        /// The gold that skips the rest of a timer; nothing when no time is left.
        /// </summary>
        public int GetTimePriceInGold(TimeSpan timeRemaining)
        {
            if (timeRemaining <= TimeSpan.Zero)
            {
                return 0;
            }

            return (int)Math.Ceiling(timeRemaining.TotalMinutes / this.TimerMinutesPerGold);
        }

        /// <summary>
        /// The price of the renaming with this number (the first is 1).
        /// </summary>
        public Money GetPlayerRenamePrice(int renameNumber)
        {
            return GetByNumber(this.PlayerRenamePrices, renameNumber - 1);
        }

        /// <summary>
        /// The price of recruiting the rookie into an army of armySize soldiers.
        /// </summary>
        public Money GetSoldierPrice(Rookie rookie, int armySize)
        {
            if (rookie.IsVeteran)
            {
                return this.VeteranSoldierPrice;
            }

            return GetByNumber(this.SoldierPrices, armySize);
        }

        private static Money GetByNumber(IList<Money> prices, int index)
        {
            if (prices == null || prices.Count == 0)
            {
                return Money.Zero;
            }

            return prices[Math.Max(0, Math.Min(index, prices.Count - 1))];
        }

        private int GetCashPerGold(int dayIncomeCash)
        {
            int byIncome = this.DayIncomeGoldPrice > 0 ? dayIncomeCash / this.DayIncomeGoldPrice : 0;
            return Math.Max(this.CashPerGold, byIncome);
        }
    }
}
