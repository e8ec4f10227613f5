/*
 * Sends a GET request for friends' stats and maps the returned PlayerStatsDTO array to entities,
 * handed on as FriendsStatsReceivedEventArgs.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public class GetFriendsStatsOperation : AuthorizedOperation<FriendsStatsReceivedEventArgs>
{
    public GetFriendsStatsOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
: base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Get;
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<PlayerStatsDTO[]>);
    }

    protected override FriendsStatsReceivedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        // The array type here must match the ResponseOk<PlayerStatsDTO[]> given by
        // GetResponseOkObjectType, or this cast throws.
        var response = (ResponseOk<PlayerStatsDTO[]>)responseOk;
        var friends = response.Content;
        var castedFriends = EntitiesDtoMapper.ToEntities(friends);

        Logger.Log($"Process GET FRIENDS STATS operation response.", "NETWORKING");
        return new FriendsStatsReceivedEventArgs(castedFriends);
    }
}
