namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// Response of the server to a REST request.
    /// </summary>
    public sealed class HttpResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HttpResponse"/> class.
        /// </summary>
        /// <param name="statusCode">Status code of the response; None when nothing was received.</param>
        /// <param name="dataAsText">Body of the response.</param>
        /// <param name="error">Error text of the transport, null when the request succeeded.</param>
        public HttpResponse(HttpStatusCode statusCode, string dataAsText, string error)
        {
            StatusCode = statusCode;
            DataAsText = dataAsText ?? string.Empty;
            Error = error;
        }

        /// <summary>
        /// Gets the status code of the response.
        /// </summary>
        public HttpStatusCode StatusCode { get; private set; }

        /// <summary>
        /// Gets the body of the response as text.
        /// </summary>
        public string DataAsText { get; private set; }

        /// <summary>
        /// Gets the error text of the transport, null when the request succeeded.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the server answered at all.
        /// </summary>
        public bool IsReceived
        {
            get { return StatusCode != HttpStatusCode.None; }
        }

        /// <summary>
        /// Gets a value indicating whether the status code is a 2xx one.
        /// </summary>
        public bool IsSuccessStatusCode
        {
            get { return (int)StatusCode >= 200 && (int)StatusCode < 300; }
        }
    }
}
