using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Builds the Game Center login, connect and relink requests.
/// </summary>
public sealed class GameCenterAuthorizationComponent : SocialNetworkAuthorizationComponent
{
    public GameCenterAuthorizationComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler, "gamecenter")
    {
    }
}
