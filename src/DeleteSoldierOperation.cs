/*
 * Posts a delete-soldier request. From the reply's army DTO it builds ArmyEventArgs: every soldier
 * DTO of the army is mapped to an entity, while the balance and skill points are passed on as
 * received.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using System;
using System.Linq;

public sealed class DeleteSoldierOperation : AuthorizedOperation<ArmyEventArgs>
{
	public DeleteSoldierOperation(IRestClient client, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(client, operationsFailureHandler, url)
	{
		RestRequestType = RequestType.Post;
	}

    protected override Type GetResponseOkObjectType()
    {
		return typeof(ResponseOk<ArmyOperationDTO>);
	}

    protected override ArmyEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
		ResponseOk<ArmyOperationDTO> response = (ResponseOk<ArmyOperationDTO>)responseOk;
		ArmyOperationDTO armyOperationDTO = response.Content;
		// ToList materializes the mapped soldiers once. The logged Count and the list handed to
		// the args are therefore the same list.
		var soldiers = armyOperationDTO.Army.Soldiers.Select(item => EntitiesDtoMapper.ToEntity(item)).ToList();
		Logger.Log(string.Format("Process DELETE SOLDIER operation response. Soldiers count: {0}; Money: {1}.", soldiers.Count, armyOperationDTO.Balance), "NETWORKING", LogLevel.Info);
		return new ArmyEventArgs(soldiers, armyOperationDTO.Balance, armyOperationDTO.SkillPoints);
	}
}
