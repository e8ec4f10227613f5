/*
 * Posts a leave-battle request and maps the reply's player DTO into PlayerEventArgs.
 * GetResponseOkObjectType names the same ResponseOk<PlayerDTO> type that GetSucceededArgs casts
 * to.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using System;

public sealed class LeaveBattleOperation : AuthorizedOperation<PlayerEventArgs>
{
	public LeaveBattleOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url) 
	{
		RestRequestType = RequestType.Post;
	}

    protected override PlayerEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
		// The log line is written before the reply is cast and mapped.
		Logger.Log(string.Format("Process leave battle operation response."), "NETWORKING", LogLevel.Info);

		ResponseOk<PlayerDTO> response = (ResponseOk<PlayerDTO>)responseOk;
        PlayerDTO playerDTO = response.Content; 
		return new PlayerEventArgs(EntitiesDtoMapper.ToEntity(playerDTO));
    }

    protected override Type GetResponseOkObjectType()
    {
		return typeof(ResponseOk<PlayerDTO>);
    }
}
