namespace Dranera.Unity.Common.Networking
{
    using System;

    /// <summary>
    /// Data of the <see cref="ICommunication.ConnectionStateChanged"/> event.
    /// </summary>
    public sealed class ConnectionStateChangedArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionStateChangedArgs"/> class.
        /// </summary>
        /// <param name="state">The new state of the connection.</param>
        public ConnectionStateChangedArgs(ConnectionStates state)
        {
            State = state;
        }

        /// <summary>
        /// Gets the new state of the connection.
        /// </summary>
        public ConnectionStates State { get; private set; }
    }
}
