/*
 * Builds the operation that requests a server URL for a client version and device id. It is sent
 * to the active web API address from the app configuration, with checkProduction=true in the
 * query. Unlike the other components, it does not read the game's server URL.
 */
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public sealed class StartupComponent : RestComponent, IStartupComponent
{
	public StartupComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
		: base(webClient, operationsFailureHandler)
	{
	}

	private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
	{
		get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
	}

	public IAsyncOperation<ServerUrlEventArgs> GetServerUrl(string version, string deviceId)
	{
		Logger.Log("Create GET SERVER URL operation");
		var environment = ConfigurationManager<AppConfiguration>.Configuration.WebApiConnections.GetActiveUrl();
		var urlMask = environment + "/services/serverurl/{0}?checkProduction=true&deviceId={1}";
		var url = string.Format(urlMask, version, deviceId);
		return new GetServerUrlOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}
}
