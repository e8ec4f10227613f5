namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// An action that a squad can use a limited number of times (healing, resurrection, air
    /// strike) and refill up to its maximum.
    /// </summary>
    public sealed class BattleConsumableAction
    {
        public int CurrentCount { get; set; }

        public int MaxCount { get; set; }

        /// <summary>
        /// The price the server asks for filling the action up to its maximum.
        /// </summary>
        public Money RefillPrice { get; set; }

        public bool CanConsume()
        {
            return this.CurrentCount > 0;
        }

        public bool CanRefill()
        {
            return this.CurrentCount < this.MaxCount;
        }
    }
}
