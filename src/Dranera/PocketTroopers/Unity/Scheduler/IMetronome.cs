namespace Dranera.PocketTroopers.Unity.Scheduler
{
    using System;

    /// <summary>
    /// Source of regular time ticks.
    /// </summary>
    public interface IMetronome
    {
        /// <summary>
        /// Raised on every tick.
        /// </summary>
        event Action Tick;

        /// <summary>
        /// Gets the time between two ticks in seconds.
        /// </summary>
        float TickIntervalSeconds { get; }
    }
}
