/*
 * Sends a PUT with no body. It converts the reward payload into domain objects (the arsenal, its
 * temporary skills, the money balance and the skill points) and bundles them as
 * CollectNotificationEventArgs.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class CollectAllInboxNotificationsOperation : AuthorizedOperation<CollectNotificationEventArgs>
{
    public CollectAllInboxNotificationsOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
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
        CollectNotificationResponseDTO dto = ((ResponseOk<CollectNotificationResponseDTO>)responseOk).Content;
        // The arsenal and the temporary skills both come from dto.Arsenal, but TemporarySkills is
        // converted on its own and passed next to the arsenal entity.
        ArsenalData arsenal = dto.Arsenal.ToEntity();
        IEnumerable<TemporaryItem<Skill>> temporarySkills = dto.Arsenal.TemporarySkills.ToEntity();
        // Balance is assigned straight to Money, so it is either already Money or converts to it
        // implicitly.
        Money money = dto.Balance;
        var skillPoints = dto.SkillPoints;
        Logger.Log(string.Format("Process CollectAllNotificationRewardsOperation response."), "NETWORKING");

        return new CollectNotificationEventArgs(arsenal, temporarySkills, money, skillPoints);
    }
}
