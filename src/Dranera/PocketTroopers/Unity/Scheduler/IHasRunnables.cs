namespace Dranera.PocketTroopers.Unity.Scheduler
{
    using System.Collections.Generic;

    /// <summary>
    /// An object that owns processes for the <see cref="Scheduler"/> to complete.
    /// </summary>
    public interface IHasRunnables
    {
        /// <summary>
        /// Gets the processes the object has now.
        /// </summary>
        /// <returns>The processes.</returns>
        IEnumerable<IRunnable> GetRunnables();
    }
}
