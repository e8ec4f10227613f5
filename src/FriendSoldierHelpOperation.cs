/*
 * Sends a PUT request for a friend's soldier help and wraps the returned SoldierInfo in
 * FriendSoldierReceivedEventArgs. The log line carries no data from the reply.
 */
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using System;
using UnityEngine.Assertions;

public sealed class FriendSoldierHelpOperation : AuthorizedOperation<FriendSoldierReceivedEventArgs>
{
	public FriendSoldierHelpOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url) 
	{
		RestRequestType = RequestType.Put;
	}

    protected override Type GetResponseOkObjectType()
    {
		return typeof(ResponseOk<SoldierInfo>);
	}

    /// <summary>
    /// The reply content is already a SoldierInfo, so unlike the sibling operations no
    /// EntitiesDtoMapper step is needed. It goes into FriendSoldierReceivedEventArgs directly.
    /// </summary>
    protected override FriendSoldierReceivedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
		ResponseOk<SoldierInfo> response = (ResponseOk<SoldierInfo>)responseOk;
		Logger.Log(string.Format("Process Get friends help operation response."), "NETWORKING", LogLevel.Info);
		SoldierInfo data = response.Content;

		return new FriendSoldierReceivedEventArgs(data);
	}
}
