using Dranera.Unity.Common.Networking.Rest;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the buy skill operation.
/// </summary>
public sealed class BuySkillOperation : SkillOperation {
  /// <summary>
  /// Inits a new instance of the <see cref="BuySkillOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  public BuySkillOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
    // Sent as a POST. The reply is parsed as a skill slot result by the base class, so the
    // response must carry the slot, balance and skill points.
    RestRequestType = Post;
  }
}
