using Dranera.Unity.Common.Networking.Rest;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the complete soldier healing operation.
/// </summary>
public class CompleteSoldierHealingOperation : SoldierOperation {
  /// <summary>
  /// Inits a new instance of the <see cref="CompleteSoldierHealingOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  public CompleteSoldierHealingOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
    // Sent as a PUT. The base class maps the reply into the updated soldier, balance and skill
    // points.
    RestRequestType = Put;
  }
}
