/*
 * Sends a PUT to replace one raid opponent and returns the mapped RaidOpponentData itself as the
 * success result. An API error coded OpponentNotFound raises OpponentNotFoundError and bypasses
 * the base handling, while every other code goes to the base.
 */
using System;

using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class RerollRaidOpponentOperation : AuthorizedOperation<RaidOpponentData>
{
	/// <summary>
	/// Raised only for the OpponentNotFound API error. The base error handling is skipped for it.
	/// </summary>
	public event Action OpponentNotFoundError;

	public RerollRaidOpponentOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url)
	{
		RestRequestType = RequestType.Put;
	}

    protected override Type GetResponseOkObjectType()
    {
		return typeof(ResponseOk<RaidOpponentDTO>);
	}

    protected override RaidOpponentData GetSucceededArgs(ResponseOk responseOk)
    {
		ResponseOk<RaidOpponentDTO> response = (ResponseOk<RaidOpponentDTO>)responseOk;
		RaidOpponentDTO raidOpponentDTO = response.Content;

		var raidOpponentData = EntitiesDtoMapper.ToEntity(raidOpponentDTO);
		Logger.Log(string.Format("Process REROLL RAID OPPONENT operation response."), "NETWORKING", LogLevel.Info);

		return raidOpponentData;
    }

    protected override void ProcessApiError(ResponseError responseError)
    {
        switch(responseError.Code)
        {
			case ApiErrorCode.OpponentNotFound:
				OnOpponentNotFoundError();
				break;
            // Codes other than OpponentNotFound keep the base behavior.
            default:
                base.ProcessApiError(responseError);
                break;
        }
    }

	/// <summary>
	/// Raises the event only when someone has subscribed.
	/// </summary>
	private void OnOpponentNotFoundError()
	{
		if (OpponentNotFoundError != null)
		{
			OpponentNotFoundError();
		}
	}
}
