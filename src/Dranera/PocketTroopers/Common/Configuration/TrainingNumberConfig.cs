using System;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A soldier's training by its number: how long it takes, its cash price, the training points
    /// it gives and the gold that resets the trainings after it.
    /// </summary>
    public sealed class TrainingNumberConfig
    {
        public int Number { get; set; }

        public TimeSpan Duration { get; set; }

        public int PriceVirtual { get; set; }

        public int TrainingPoints { get; set; }

        public int ResetPriceReal { get; set; }
    }
}
