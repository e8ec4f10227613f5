namespace Dranera.Unity.Common.Core
{
    using System;

    /// <summary>
    /// Operation that runs in the background once it is sent and reports its result through
    /// <see cref="Succeeded"/>.
    /// </summary>
    /// <typeparam name="T">Type of the result.</typeparam>
    public interface IAsyncOperation<T>
    {
        /// <summary>
        /// Raised with the result when the operation has succeeded.
        /// </summary>
        event Action<T> Succeeded;

        /// <summary>
        /// Starts the operation.
        /// </summary>
        /// <returns>Whether the operation was started.</returns>
        bool Send();
    }
}
