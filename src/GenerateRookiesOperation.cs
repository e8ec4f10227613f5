/*
 * Posts a request to generate new rookies and reports the resulting recruiting field with the
 * updated balance and skill points. GetSucceededArgs casts to the same type that
 * GetResponseOkObjectType names. SynchronizeRookiesOperation reads the same DTO with a PUT.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

using UnityEngine;

public class GenerateRookiesOperation : AuthorizedOperation<RecruitmentFieldEventArgs>
{
    public GenerateRookiesOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Post;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<RecruitingFieldOperationDTO>);
    }

    protected override RecruitmentFieldEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<RecruitingFieldOperationDTO>)responseOk;
        var recruitingFieldResult = response.Content;
        // The mapped field supplies the rookie count for the log, so its Rookies array must not be
        // null, or the log line throws.
        var trainingField = EntitiesDtoMapper.ToEntity(recruitingFieldResult.RecruitingField);
        var balance = recruitingFieldResult.Balance;
        var skillPoints = recruitingFieldResult.SkillPoints;

        Logger.Log($"Process Generate Rookies Operation response. Number of rookies {trainingField.Rookies.Length}", "NETWORKING");
        return new RecruitmentFieldEventArgs(trainingField, balance, skillPoints);
    }
}
