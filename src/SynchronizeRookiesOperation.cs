/*
 * Sends a PUT request to synchronize the recruiting field with the server and reports the field,
 * balance and skill points as RecruitmentFieldEventArgs. It reads the same
 * RecruitingFieldOperationDTO as GenerateRookiesOperation, which uses POST.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

using UnityEngine;

public class SynchronizeRookiesOperation : AuthorizedOperation<RecruitmentFieldEventArgs>
{
    public SynchronizeRookiesOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Put;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<RecruitingFieldOperationDTO>);
    }

    protected override RecruitmentFieldEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<RecruitingFieldOperationDTO>)responseOk;
        var trainingFieldResult = response.Content;
        var trainingField = EntitiesDtoMapper.ToEntity(trainingFieldResult.RecruitingField);
        var balance = trainingFieldResult.Balance;
        var skillPoints = trainingFieldResult.SkillPoints;

        // Rookies.Length is read for the log, so a null Rookies array on the mapped field throws
        // here before the args are built.
        Logger.Log($"Process Synchronize Rookies Operation response. Number of rookies {trainingField.Rookies.Length}", "NETWORKING");
        return new RecruitmentFieldEventArgs(trainingField, balance, skillPoints);
    }
}
