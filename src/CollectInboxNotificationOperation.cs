/*
 * Sends a PUT with no body to the caller's URL and builds CollectNotificationEventArgs from the
 * response. Its code matches CollectAllInboxNotificationsOperation line for line, so only the URL
 * sets the two apart.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class CollectInboxNotificationOperation : AuthorizedOperation<CollectNotificationEventArgs>
{
    public CollectInboxNotificationOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Put;
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<CollectNotificationResponseDTO>);
    }

    protected override CollectNotificationEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        // The cast depends on GetResponseOkObjectType naming
        // ResponseOk<CollectNotificationResponseDTO>; any mismatch throws InvalidCastException.
        CollectNotificationResponseDTO dto = ((ResponseOk<CollectNotificationResponseDTO>)responseOk).Content;
        ArsenalData arsenal = dto.Arsenal.ToEntity();
        // Temporary skills sit inside the arsenal DTO but are converted separately and passed as
        // their own argument.
        IEnumerable<TemporaryItem<Skill>> temporarySkills = dto.Arsenal.TemporarySkills.ToEntity();
        Money money = dto.Balance;
        var skillPoints = dto.SkillPoints;
        Logger.Log(string.Format("Process CollectAllNotificationRewardsOperation response."), "NETWORKING");

        return new CollectNotificationEventArgs(arsenal, temporarySkills, money, skillPoints);
    }
}
