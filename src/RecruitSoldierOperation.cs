/*
 * Posts a request to recruit a soldier and reports the mapped soldier with the updated balance and
 * skill points as SoldierOperationEventArgs.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

using UnityEngine;

public sealed class RecruitSoldierOperation : AuthorizedOperation<SoldierOperationEventArgs>
{
    public RecruitSoldierOperation(
        IRestClient webClient,
        IPocketTroopsOperationsFailureHandler operationsFailureHandler,
        string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Post;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<SoldierOperationDTO>);
    }

    protected override SoldierOperationEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<SoldierOperationDTO>)responseOk;
        var recruitmentResult = response.Content;
        // The mapped soldier, not the DTO, supplies the Id and Class shown in the log.
        var soldierData = EntitiesDtoMapper.ToEntity(recruitmentResult.Soldier);
        var balance = recruitmentResult.Balance;
        var skillPoints = recruitmentResult.SkillPoints;

        // The tripled braces print literal braces around the two money parts, so Real 5 and
        // Virtual 200 are logged as "Money: {5,200}."
        Logger.Log($"Process CREATE SOLDIER operation response. SoldierId: {soldierData.Id}, Class: {soldierData.Class}; Money: {{{balance.Real},{balance.Virtual}}}.", "NETWORKING");
        return new SoldierOperationEventArgs(soldierData, balance, skillPoints);
    }
}
