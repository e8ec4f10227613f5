namespace Dranera.Unity.Common.Networking.Rest
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A REST request as the <see cref="IRestClient"/> sends it.
    /// </summary>
    public interface IBaseOperation
    {
        /// <summary>
        /// Gets the URL of the request.
        /// </summary>
        string Url { get; }

        /// <summary>
        /// Gets the HTTP method of the request.
        /// </summary>
        RequestType RestRequestType { get; }

        /// <summary>
        /// Gets the headers of the request.
        /// </summary>
        IDictionary<string, string> Headers { get; }

        /// <summary>
        /// Gets the body of the request, null when it has none.
        /// </summary>
        string Body { get; }

        /// <summary>
        /// Processes the server's response.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="rtt">Time from sending the request to receiving the response.</param>
        void ProcessResponse(HttpResponse response, TimeSpan rtt);
    }
}
