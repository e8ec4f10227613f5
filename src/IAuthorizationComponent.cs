/*
 * Asynchronous login, registration and social-network linking. Connecting and relinking take the
 * same input and return the same result type; they differ only in the operation requested.
 */
using Dranera.Unity.DependencyInjection;
using Dranera.Unity.Common.Networking;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;


public interface IAuthorizationComponent
{
    IAsyncOperation<LoginSucceededEventArgs> Login(LoginData data);
    IAsyncOperation<RegistrationSucceededEventArgs> Registration(RegistrationData data);
    IAsyncOperation<SocialNetworkConnectEventArgs> ConnectToSocialNetwork(SocialConnectData data);
    IAsyncOperation<SocialNetworkConnectEventArgs> RelinkSocialNetworkAccount(SocialConnectData data);
}
