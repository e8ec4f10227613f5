/*
 * Sends a PUT to reanimate a battle soldier. On success it only logs and returns EventArgs.Empty,
 * and the reply content is not read.
 */
using Dranera.Unity.Common.Networking.Rest;
using System;
using Dranera.PocketTroopers.Communication;

public sealed class ReanimateBattleSoldierOperation : AuthorizedOperation<EventArgs>
{
	public ReanimateBattleSoldierOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url) 
	{
		RestRequestType = RequestType.Put;
	}

    protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
    {
	    Logger.Log(string.Format("Process REANIMATE BATTLE SOLDIER operation response."), "NETWORKING", LogLevel.Info);
	    return EventArgs.Empty;
	}
}
