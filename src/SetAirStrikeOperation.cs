/*
 * Sends a PUT to set the air strike. Success reads nothing from the reply; it logs and returns
 * EventArgs.Empty.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using System;

public class SetAirStrikeOperation : AuthorizedOperation<EventArgs>
{
	public SetAirStrikeOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url) 
	{
		RestRequestType = RequestType.Put;
	}

	protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		Logger.Log(string.Format("Process Set air strike response."), "NETWORKING", LogLevel.Info);
		return EventArgs.Empty;
	}
}
