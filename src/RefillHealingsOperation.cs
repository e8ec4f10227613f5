/*
 * Sends a PUT to refill the player's healings. Success only writes a log line and returns
 * EventArgs.Empty.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using System;

public class RefillHealingsOperation : AuthorizedOperation<EventArgs>
{
	public RefillHealingsOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url) 
	{
		RestRequestType = RequestType.Put;
	}

	protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		Logger.Log(string.Format("Process refill player's healings operation."), "NETWORKING", LogLevel.Info);
		return EventArgs.Empty;
	}
}
