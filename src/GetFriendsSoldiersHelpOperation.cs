/*
 * Issues a GET and turns the returned array of FriendSoldierHelpDTO into the entity collection
 * carried by FriendsAvailableSoldiersReceivedEventArgs.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public class GetFriendsSoldiersHelpOperation : AuthorizedOperation<FriendsAvailableSoldiersReceivedEventArgs>
{
    public GetFriendsSoldiersHelpOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Get;
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<FriendSoldierHelpDTO[]>);
    }

    protected override FriendsAvailableSoldiersReceivedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        Logger.Log(string.Format("Process FRIENDS HELP operation response."), "NETWORKING");
        // The content is a bare array, not a wrapper object, which matches
        // ResponseOk<FriendSoldierHelpDTO[]> from GetResponseOkObjectType; a mismatch on either
        // side makes this cast throw.
        FriendSoldierHelpDTO[] dtos = ((ResponseOk<FriendSoldierHelpDTO[]>)responseOk).Content;
        return new FriendsAvailableSoldiersReceivedEventArgs(dtos.ToEntity());
    }
}
