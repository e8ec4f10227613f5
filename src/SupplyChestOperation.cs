/*
 * Posts a request to supply chests and reports the new balance, skill points, inventory and chest
 * progress as ChestSuppliedEventArgs. The cast in GetSucceededArgs relies on
 * GetResponseOkObjectType naming ResponseOk<SupplyChestsResponseDTO>.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

using UnityEngine;

public class SupplyChestOperation : AuthorizedOperation<ChestSuppliedEventArgs>
{
    public SupplyChestOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Post;
    }

    protected override System.Type GetResponseOkObjectType() {
        return typeof(ResponseOk<SupplyChestsResponseDTO>);
    }

    protected override ChestSuppliedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<SupplyChestsResponseDTO>)responseOk;
        var supplyResponse = response.Content;
        Money balance = supplyResponse.Balance;
        int skillPoints = supplyResponse.SkillPoints;
        // Inventory and chest progress are both mapped from DTOs to entities before being handed
        // on. No log line is written for this operation.
        var inventory = EntitiesDtoMapper.ToEntity(supplyResponse.Inventory);
        var chestProgress = EntitiesDtoMapper.ToEntity(supplyResponse.ChestProgress);
        return new ChestSuppliedEventArgs(balance, skillPoints, inventory, chestProgress);
    }
}
