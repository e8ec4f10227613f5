namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// Handles the failures of operations that are common to every operation.
    /// </summary>
    public interface IBaseOperationsFailureHandler
    {
        /// <summary>
        /// Tells whether the body of an error response can hold error data of the API (rather than
        /// e.g. a page of a proxy).
        /// </summary>
        /// <param name="httpResponseError">The error response.</param>
        /// <returns>true when the body can be read as error data.</returns>
        bool CanHandleResponseErrorData(HttpResponse httpResponseError);

        /// <summary>
        /// Handles an internal error of the server.
        /// </summary>
        void HandleInternalServerError();

        /// <summary>
        /// Handles a response whose body is not in the format of the API.
        /// </summary>
        void HandleInvalidResponseDataFormat();

        /// <summary>
        /// Handles a server that is not available; the operation can be sent again.
        /// </summary>
        /// <param name="operation">The failed operation.</param>
        void HandleServiceUnavailable(IBaseOperation operation);
    }
}
