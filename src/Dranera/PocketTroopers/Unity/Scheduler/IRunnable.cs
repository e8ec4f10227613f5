namespace Dranera.PocketTroopers.Unity.Scheduler
{
    /// <summary>
    /// A process that finishes at some time (a training, a healing, a timer...).
    /// </summary>
    public interface IRunnable
    {
        /// <summary>
        /// Gets a value indicating whether the process can be completed now.
        /// </summary>
        bool ReadyToComplete { get; }

        /// <summary>
        /// Completes the process.
        /// </summary>
        void Complete();
    }
}
