using Dranera.Unity.Common.Networking.Rest;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the level up skill operation.
/// </summary>
public sealed class LevelUpSkillOperation : SkillOperation {
  /// <summary>
  /// Inits a new instance of the <see cref="LevelUpSkillOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  public LevelUpSkillOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
    // Sent as a POST. The levelled slot, the new balance and the remaining skill points come back
    // through the shared skill reply.
    RestRequestType = Post;
  }
}
