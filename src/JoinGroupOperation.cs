/*
 * Sends a PUT request to join a group and reports the new balance together with the group id. The
 * id is stored at construction and copied into the event args.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using UnityEngine;

public sealed class JoinGroupOperation : AuthorizedOperation<JoinGroupEventArgs>
{
    private readonly string groupId;
    public JoinGroupOperation(
        IRestClient webClient,
        IPocketTroopsOperationsFailureHandler operationsFailureHandler,
        string groupId,
        string url)
        : base(webClient, operationsFailureHandler, url)
    {
        this.groupId = groupId;
        RestRequestType = RequestType.Put;
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<PlayerResourcesDTO>);
    }

    protected override JoinGroupEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<PlayerResourcesDTO>)responseOk;
        var playerResource = response.Content;

        Logger.Log("Process Join Group operation response.", "NETWORKING");

        var balance = playerResource.Balance;
        // groupId comes from the constructor argument, not from the reply. Only Balance is read
        // from the PlayerResourcesDTO; its skill points are ignored.
        return new JoinGroupEventArgs(balance, groupId);
    }
}
