namespace Dranera.Unity.Common.Networking
{
    using System;

    /// <summary>
    /// Communication layer of the client with the game server.
    /// </summary>
    public interface ICommunication
    {
        /// <summary>
        /// Raised when the state of the connection to the server has changed.
        /// </summary>
        event Action<ConnectionStateChangedArgs> ConnectionStateChanged;

        /// <summary>
        /// Gets the state of the connection to the server.
        /// </summary>
        ConnectionStates ConnectionState { get; }
    }
}
