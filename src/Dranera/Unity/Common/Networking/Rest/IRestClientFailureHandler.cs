namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// Handles an operation that got no response. The rest client finds it among the components of
    /// its own game object or of the scene.
    /// </summary>
    public interface IRestClientFailureHandler
    {
        /// <summary>
        /// Handles the lost connection; the operation can be sent again with
        /// <see cref="IRestClient.ForceSendRequest"/>.
        /// </summary>
        /// <param name="operation">The operation that got no response.</param>
        void HandleLostConnection(IBaseOperation operation);
    }
}
