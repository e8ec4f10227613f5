/*
 * Sends a PUT to refill the player's reanimations. Success reads nothing from the reply; it logs
 * and returns EventArgs.Empty.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using System;

public sealed class RefillReanimationsOperation : AuthorizedOperation<EventArgs>
{
	public RefillReanimationsOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url) 
	{
		RestRequestType = RequestType.Put;
	}

    protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
    {
	    Logger.Log(string.Format("Process REFILL PLAYER'S REANIMATIONS operation."), "NETWORKING", LogLevel.Info);
	    return EventArgs.Empty;
	}
}
