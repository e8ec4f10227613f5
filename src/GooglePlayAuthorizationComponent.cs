using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Builds the Google Play login, connect and relink requests.
/// </summary>
public sealed class GooglePlayAuthorizationComponent : SocialNetworkAuthorizationComponent
{
    public GooglePlayAuthorizationComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler, "google")
    {
    }
}
