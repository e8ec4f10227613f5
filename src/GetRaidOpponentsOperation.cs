/*
 * Fetches raid opponents with a GET request and maps the returned array of opponent DTOs into an
 * OpponentData array of the same length. An API error coded OpponentNotFound raises
 * OpponentNotFoundError in place of the base error handling. Every other code is passed to the
 * base.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using System;

public sealed class GetRaidOpponentsOperation : AuthorizedOperation<OpponentsReceivedEventArgs>
{
	/// <summary>
	/// Raised only for the OpponentNotFound API error. The base error handling does not run in that
	/// case.
	/// </summary>
	public event Action OpponentNotFoundError;
	
	public GetRaidOpponentsOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url)
	{
		RestRequestType = RequestType.Get;
	}

    protected override Type GetResponseOkObjectType()
    {
		return typeof(ResponseOk<RaidOpponentDTO[]>);
	}

    protected override OpponentsReceivedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
		ResponseOk<RaidOpponentDTO[]> response = (ResponseOk<RaidOpponentDTO[]>)responseOk;
        RaidOpponentDTO[] raidOpponentDTOs = response.Content;

        // The output array matches the input length, so positions line up with the server's array.
        OpponentData[] opponentsData = new OpponentData[raidOpponentDTOs.Length];

        for (int i = 0; i < raidOpponentDTOs.Length; i++) {
            // A null entry stays null at its index. For example, [a, null, b] becomes [data(a),
            // null, data(b)] and the log reports a count of 3.
            opponentsData[i] = raidOpponentDTOs[i] == null ? null : new OpponentData(EntitiesDtoMapper.ToEntity(raidOpponentDTOs[i]));
        }

        Logger.Log(string.Format("Process GET OPPONENTS operation response. Count {0}", opponentsData.Length), "NETWORKING", LogLevel.Info);
        return new OpponentsReceivedEventArgs(opponentsData);
	}

    protected override void ProcessApiError(ResponseError responseError)
    {
		switch(responseError.Code)
		{
			case ApiErrorCode.OpponentNotFound:
				OnOpponentNotFoundError();
				break;

            // Only codes other than OpponentNotFound reach the base handler.
            default:
                base.ProcessApiError(responseError);
				break;
        }
    }

	/// <summary>
	/// Raises the event only when it has subscribers.
	/// </summary>
	private void OnOpponentNotFoundError()
	{
		if (OpponentNotFoundError != null)
		{
			OpponentNotFoundError();
		}
	}
}
