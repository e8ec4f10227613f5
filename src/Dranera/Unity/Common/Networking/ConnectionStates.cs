namespace Dranera.Unity.Common.Networking
{
    /// <summary>
    /// States of the connection to the server.
    /// </summary>
    public enum ConnectionStates
    {
        Disconnected,
        Connecting,
        Connected
    }
}
