namespace Dranera.Unity.Common.Networking
{
    using System;

    /// <summary>
    /// Thrown when a component is registered under an interface it does not implement, or is asked
    /// for under an interface nothing was registered for.
    /// </summary>
    public sealed class InvalidComponentException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidComponentException"/> class.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        public InvalidComponentException(string message)
            : base(message)
        {
        }
    }
}
