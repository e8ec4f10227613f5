using Dranera.Unity.Common.Networking.Rest;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the synchronize soldier training operation.
/// </summary>
public class SynchronizeSoldierTrainingOperation : SoldierOperation {
  /// <summary>
  /// Inits a new instance of the <see cref="SynchronizeSoldierTrainingOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  public SynchronizeSoldierTrainingOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
    // Sent as a PUT. The reply is handled like the other soldier operations.
    RestRequestType = Put;
  }
}
