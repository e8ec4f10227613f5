using Dranera.Unity.Common.Networking.Rest;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the repair skill operation.
/// </summary>
public sealed class RepairSkillOperation : SkillOperation {
  /// <summary>
  /// Inits a new instance of the <see cref="RepairSkillOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  public RepairSkillOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
    // Sent as a POST. The base class parses the repaired slot together with the balance and skill
    // points left after the repair.
    RestRequestType = Post;
  }
}
