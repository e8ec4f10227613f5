namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// An error response together with the error data the operation has read from it.
    /// </summary>
    public sealed class ResponseErrorHandleResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseErrorHandleResult"/> class.
        /// </summary>
        /// <param name="response">The error response.</param>
        /// <param name="errorData">Error data read from the body, null when none could be read.</param>
        public ResponseErrorHandleResult(HttpResponse response, object errorData)
        {
            Response = response;
            ErrorData = errorData;
        }

        /// <summary>
        /// Gets the error response.
        /// </summary>
        public HttpResponse Response { get; private set; }

        /// <summary>
        /// Gets the error data read from the body.
        /// </summary>
        public object ErrorData { get; private set; }

        /// <summary>
        /// Gets a value indicating whether error data could be read from the body.
        /// </summary>
        public bool HasErrorData
        {
            get { return ErrorData != null; }
        }
    }
}
