namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// Client that sends REST operations to the server one at a time.
    /// </summary>
    public interface IRestClient
    {
        /// <summary>
        /// Queues an operation; it is sent when the operations before it have finished.
        /// </summary>
        /// <param name="operation">The operation.</param>
        void SendRequest(IBaseOperation operation);

        /// <summary>
        /// Sends an operation again (e.g. after a lost connection) ahead of every queued one, and
        /// resumes the queue if it was stopped.
        /// </summary>
        /// <param name="operation">The operation.</param>
        void ForceSendRequest(IBaseOperation operation);

        /// <summary>
        /// Drops every queued operation and the response of the one that is being sent.
        /// </summary>
        void ClearOperationsQueue();
    }
}
