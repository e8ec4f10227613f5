/*
 * Posts a request to unlock extra arsenal slots and maps the reply's player DTO into
 * PlayerEventArgs carrying the updated profile.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using System;

public class UnlockArsenalExtraSlotsOperation : AuthorizedOperation<PlayerEventArgs>
{
	public UnlockArsenalExtraSlotsOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url) 
	{
		RestRequestType = RequestType.Post;
	}

    protected override Type GetResponseOkObjectType()
    {
		return typeof(ResponseOk<PlayerDTO>);
	}

    protected override PlayerEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
		ResponseOk<PlayerDTO> response = (ResponseOk<PlayerDTO>) responseOk; 
		PlayerDTO playerDTO = response.Content;
		Logger.Log(string.Format("Process Unlock Arsenal Extra Slots operation response."), "NETWORKING", LogLevel.Info);

		// The whole profile is mapped, so the args carry the full player state rather than only
		// the changed slots.
		PlayerProfileData playerProfileData = EntitiesDtoMapper.ToEntity(playerDTO);

		return new PlayerEventArgs(playerProfileData);
	}
}
