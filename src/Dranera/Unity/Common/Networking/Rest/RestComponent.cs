namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// Base of the client's components: a component creates the operations of one area of the
    /// server API, all sent through the same rest client and failure handler.
    /// </summary>
    public abstract class RestComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RestComponent"/> class.
        /// </summary>
        /// <param name="webClient">Client the component's operations are sent through.</param>
        /// <param name="operationsFailureHandler">Handler of the operations' common failures.</param>
        protected RestComponent(IRestClient webClient, IBaseOperationsFailureHandler operationsFailureHandler)
        {
            WebClient = webClient;
            OperationsFailureHandler = operationsFailureHandler;
        }

        /// <summary>
        /// Gets the client the component's operations are sent through.
        /// </summary>
        protected IRestClient WebClient { get; private set; }

        /// <summary>
        /// Gets the handler of the operations' common failures.
        /// </summary>
        protected IBaseOperationsFailureHandler OperationsFailureHandler { get; private set; }
    }
}
