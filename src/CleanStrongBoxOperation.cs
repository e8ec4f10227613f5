/*
 * Sends a PUT with no body to the given URL and maps the strong-box response to event args holding
 * the strong box's LastCollect value, the balance and the skill points.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public class CleanStrongBoxOperation : AuthorizedOperation<CleanStrongBoxEventArgs>
{
    public CleanStrongBoxOperation(IRestClient client, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(client, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Put;
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<StrongBoxOperationDTO>);
    }

    protected override CleanStrongBoxEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        StrongBoxOperationDTO dto = ((ResponseOk<StrongBoxOperationDTO>)responseOk).Content;
        // Only LastCollect is read from the strong box; nothing else in its DTO is passed on.
        return new CleanStrongBoxEventArgs(dto.StrongBox.LastCollect, dto.Balance, dto.SkillPoints);
    }
}
