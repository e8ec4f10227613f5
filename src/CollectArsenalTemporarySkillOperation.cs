/*
 * Sends a POST through the authorized base operation and turns a successful reply, which holds a
 * skill slot DTO, into SkillSlotOperationEventArgs carrying the mapped slot.
 */
using System;

using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class CollectArsenalTemporarySkillOperation : AuthorizedOperation<SkillSlotOperationEventArgs>
{
	public CollectArsenalTemporarySkillOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url)
	{
		RestRequestType = RequestType.Post;
	}

    /// <summary>
    /// Names the reply type the operation expects. GetSucceededArgs casts to exactly this type, so
    /// the two must change together.
    /// </summary>
    protected override Type GetResponseOkObjectType()
    {
		return typeof(ResponseOk<SkillSlotDTO>);
	}

    protected override SkillSlotOperationEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
		ResponseOk<SkillSlotDTO> response = (ResponseOk<SkillSlotDTO>)responseOk;
		SkillSlotDTO skillSlot = response.Content;
		var args = EntitiesDtoMapper.ToEntity(skillSlot);

		// The slot index comes from the mapped entity, not from the DTO.
		Logger.Log(string.Format("Process COLLECT ARSENAL TEMPORARY SKILL operation response. Slot index: {0}.", args.Index), "NETWORKING", LogLevel.Info);

		return new SkillSlotOperationEventArgs(args);
	}
}
