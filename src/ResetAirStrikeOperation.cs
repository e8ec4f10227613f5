/*
 * Sends a PUT to reset the air strike. On success it only logs and returns EventArgs.Empty.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;
using System;

public class ResetAirStrikeOperation : AuthorizedOperation<EventArgs>
{
	public ResetAirStrikeOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url)
	{
        RestRequestType = RequestType.Put;
    }

	protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		Logger.Log(string.Format("Process Reset air strike operation response."), "NETWORKING", LogLevel.Info);
		return EventArgs.Empty;
	}
}
