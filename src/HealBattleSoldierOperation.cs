/*
 * Sends a PUT to heal a battle soldier. On success it only logs and returns EventArgs.Empty, and
 * the reply content is not read.
 */
using Dranera.Unity.Common.Networking.Rest;
using System;
using Dranera.PocketTroopers.Communication;

public sealed class HealBattleSoldierOperation : AuthorizedOperation<EventArgs>
{
	public HealBattleSoldierOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url) 
	{
		RestRequestType = RequestType.Put;
	}

    protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
    {
		Logger.Log(string.Format("Process Heal Battle Soldier operation response."), "NETWORKING", LogLevel.Info);
		return EventArgs.Empty;
	}
}
