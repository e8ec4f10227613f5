/*
 * Requests a friend's army with GET and returns the mapped ArmyData itself as the success result,
 * with no EventArgs wrapper around it.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using System;

public sealed class GetSocialNetworkFriendArmyOperation : AuthorizedOperation<ArmyData>
{
	public GetSocialNetworkFriendArmyOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url)
	{
		RestRequestType = RequestType.Get;
	}

    protected override Type GetResponseOkObjectType()
    {
		return typeof(ResponseOk<ArmyDTO>);
	}

    protected override ArmyData GetSucceededArgs(ResponseOk responseOk)
    {
		ResponseOk<ArmyDTO> response = (ResponseOk<ArmyDTO>)responseOk;
		ArmyDTO armyDTO = response.Content;
		// The DTO is mapped to the entity before logging. The log line itself carries no army
		// details.
		ArmyData args = EntitiesDtoMapper.ToEntity(armyDTO);
		Logger.Log(string.Format("Get friend army"), "NETWORKING", LogLevel.Info);
		return args;
	}
}
