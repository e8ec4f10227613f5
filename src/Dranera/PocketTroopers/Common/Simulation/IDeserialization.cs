using System;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// Reads data from text; Finished reports the data, or the exception that stopped it.
    /// </summary>
    public interface IDeserialization
    {
        event Action<IDeserialization> Finished;

        object Data { get; }

        Exception Exception { get; }

        void Run();
    }
}
