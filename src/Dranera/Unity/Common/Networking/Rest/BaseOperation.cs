using System;
using System.Collections.Generic;
using Dranera.Unity.Common.Core;

namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// A REST operation: it is sent through the <see cref="IRestClient"/>, reads a successful
    /// response into its result and raises <see cref="Succeeded"/>, and hands error responses to
    /// <see cref="ProcessResponseError"/>, whose default handling goes to the operations failure
    /// handler.
    /// </summary>
    /// <typeparam name="T">Type of the result.</typeparam>
    public abstract class BaseOperation<T> : IAsyncOperation<T>, IBaseOperation
    {
        #region Fields

        private readonly IRestClient webClient;

        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseOperation{T}"/> class as a GET request.
        /// </summary>
        /// <param name="webClient">Client that sends the operation.</param>
        /// <param name="operationsFailureHandler">Handler of the common failures.</param>
        /// <param name="url">URL of the request.</param>
        protected BaseOperation(IRestClient webClient, IBaseOperationsFailureHandler operationsFailureHandler, string url)
        {
            this.webClient = webClient;
            OperationsFailureHandler = operationsFailureHandler;
            Url = url;
            RestRequestType = RequestType.Get;
            Serializer = new JSONSerializer();
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Raised with the result when the server has answered with success.
        /// </summary>
        public event Action<T> Succeeded;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the URL of the request.
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// Gets or sets the HTTP method of the request.
        /// </summary>
        public RequestType RestRequestType { get; protected set; }

        /// <summary>
        /// Gets the body of the request; null (no body) unless the operation overrides it.
        /// </summary>
        public virtual string Body
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the headers of the request.
        /// </summary>
        public IDictionary<string, string> Headers
        {
            get { return headers; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the handler of the common failures.
        /// </summary>
        protected IBaseOperationsFailureHandler OperationsFailureHandler { get; private set; }

        /// <summary>
        /// Gets the serializer of the request and response bodies.
        /// </summary>
        protected ISerializer Serializer { get; private set; }

        /// <summary>
        /// Gets the round trip time of the last response: from sending the request to receiving the
        /// response.
        /// </summary>
        protected TimeSpan RTT { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Queues the operation in the rest client.
        /// </summary>
        /// <returns>Whether the operation was queued: false when there is no rest client.</returns>
        public bool Send()
        {
            if (webClient == null)
            {
                return false;
            }

            webClient.SendRequest(this);
            return true;
        }

        /// <summary>
        /// Processes the server's response: a 2xx response is read as the type
        /// <see cref="GetResponseOkObjectType"/> gives and turned into the result, any other one goes
        /// to <see cref="ProcessResponseError"/>.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="rtt">Time from sending the request to receiving the response.</param>
        void IBaseOperation.ProcessResponse(HttpResponse response, TimeSpan rtt)
        {
            RTT = rtt;
            if (response.IsSuccessStatusCode)
            {
                object content;
                try
                {
                    content = Serializer.Deserialize(response.DataAsText, GetResponseOkObjectType());
                }
                catch (Exception exception)
                {
                    Logger.LogWarning(string.Format("Operation {0} has received a response that can't be read: {1}", GetType().Name, exception.Message), LogTags.NETWORKING);
                    OperationsFailureHandler.HandleInvalidResponseDataFormat();
                    return;
                }

                OnSucceeded(ProcessResponseOk(content));
            }
            else
            {
                ProcessResponseError(new ResponseErrorHandleResult(response, ReadErrorData(response)));
            }
        }

        /// <summary>
        /// Adds a header to the request, replacing a header of the same name.
        /// </summary>
        /// <param name="name">Name of the header.</param>
        /// <param name="value">Value of the header.</param>
        protected void AddHeader(string name, string value)
        {
            headers[name] = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the type that the body of a successful response is read as.
        /// </summary>
        protected abstract Type GetResponseOkObjectType();

        /// <summary>
        /// Reads the error data from the body of an error response.
        /// </summary>
        /// <param name="responseString">Body of the error response.</param>
        /// <returns>The error data, null when there is none.</returns>
        protected abstract object DeserializeResponseError(string responseString);

        /// <summary>
        /// Turns the read body of a successful response into the result of the operation.
        /// </summary>
        /// <param name="response">The body read as the type <see cref="GetResponseOkObjectType"/> gives.</param>
        /// <returns>The result raised with <see cref="Succeeded"/>.</returns>
        protected abstract T ProcessResponseOk(object response);

        /// <summary>
        /// Handles an error response. By default a 503 goes to the failure handler, which may send
        /// the operation again, a 500 to its internal server error handling, a body that is not API
        /// data to its invalid format handling; any other error is logged.
        /// </summary>
        /// <param name="errorHandleResult">The error response and its error data.</param>
        protected virtual void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
        {
            var response = errorHandleResult.Response;
            switch (response.StatusCode)
            {
                case HttpStatusCode.ServiceUnavailable:
                    OperationsFailureHandler.HandleServiceUnavailable(this);
                    break;
                case HttpStatusCode.InternalServerError:
                    OperationsFailureHandler.HandleInternalServerError();
                    break;
                default:
                    if (!string.IsNullOrEmpty(response.DataAsText) && !OperationsFailureHandler.CanHandleResponseErrorData(response))
                    {
                        OperationsFailureHandler.HandleInvalidResponseDataFormat();
                    }
                    else
                    {
                        Logger.LogWarning(
                            string.Format("Operation {0} has failed. Status: {1} ({2}), response: {3}", GetType().Name, (int)response.StatusCode, response.StatusCode, response.DataAsText),
                            LogTags.NETWORKING);
                    }

                    break;
            }
        }

        private object ReadErrorData(HttpResponse response)
        {
            if (string.IsNullOrEmpty(response.DataAsText) || !OperationsFailureHandler.CanHandleResponseErrorData(response))
            {
                return null;
            }

            try
            {
                return DeserializeResponseError(response.DataAsText);
            }
            catch (Exception exception)
            {
                Logger.LogWarning(string.Format("Operation {0} can't read the error data: {1}", GetType().Name, exception.Message), LogTags.NETWORKING);
                return null;
            }
        }

        private void OnSucceeded(T args)
        {
            var handler = Succeeded;
            if (handler != null)
            {
                handler(args);
            }
        }

        #endregion
    }
}
