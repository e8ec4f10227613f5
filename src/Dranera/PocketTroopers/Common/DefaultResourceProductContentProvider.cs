using System;
using Dranera.PocketTroopers.Common.Configuration;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Gives a cash product's Amount as a part of the player's day income, but at least what the
    /// product's price buys at the basic rate; a skill points product gives its Amount.
    /// </summary>
    public sealed class DefaultResourceProductContentProvider : IResourceProductContentProvider
    {
        private readonly BasicPricesConfig pricesConfig;
        private readonly int dayIncomeCash;

        public DefaultResourceProductContentProvider(BasicPricesConfig pricesConfig, int dayIncomeCash)
        {
            this.pricesConfig = pricesConfig;
            this.dayIncomeCash = dayIncomeCash;
        }

        public object GetContent(ResourceProduct product)
        {
            switch (product.ResourceType)
            {
                case ResourceType.Cash:
                    int byIncome = (int)Math.Round(product.Amount * this.dayIncomeCash);
                    int byPrice = this.pricesConfig.GetGoldPriceInCash(product.Price.Real, 0);
                    return new Money(0, Math.Max(byIncome, byPrice));
                case ResourceType.SkillPoints:
                    return (int)product.Amount;
                default:
                    throw new ArgumentException(string.Format("The resource type {0} is not supported.", product.ResourceType));
            }
        }
    }
}
