/*
 * Sends a PUT to refill the player's air strikes. Success leaves nothing to map: it logs and
 * returns EventArgs.Empty.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using System;

public class RefillAirStrikesOperation : AuthorizedOperation<EventArgs>
{
	public RefillAirStrikesOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url) 
	{
		RestRequestType = RequestType.Put;
	}

	protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		Logger.Log(string.Format("Process refill player's air strikes operation."), "NETWORKING", LogLevel.Info);
		return EventArgs.Empty;
	}
}
