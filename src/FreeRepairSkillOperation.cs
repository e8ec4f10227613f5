using Dranera.Unity.Common.Networking.Rest;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the free repair skill operation.
/// </summary>
public sealed class FreeRepairSkillOperation : SkillOperation {
  /// <summary>
  /// Inits a new instance of the <see cref="FreeRepairSkillOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  public FreeRepairSkillOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
    // Sent as a POST, like the other skill operations. The base class parses the updated slot,
    // balance and skill points.
    RestRequestType = Post;
  }
}
