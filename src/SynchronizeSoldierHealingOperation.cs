using Dranera.Unity.Common.Networking.Rest;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the synchronize soldier healing operation.
/// </summary>
public class SynchronizeSoldierHealingOperation : SoldierOperation {
  /// <summary>
  /// Inits a new instance of the <see cref="SynchronizeSoldierHealingOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  public SynchronizeSoldierHealingOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
    // Sent as a PUT. The reply is handled like the other soldier operations.
    RestRequestType = Put;
  }
}
