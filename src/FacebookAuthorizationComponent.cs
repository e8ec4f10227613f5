using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Builds the Facebook login, connect and relink requests.
/// </summary>
public sealed class FacebookAuthorizationComponent : SocialNetworkAuthorizationComponent
{
    public FacebookAuthorizationComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler, "facebook")
    {
    }
}
