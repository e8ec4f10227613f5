/*
 * Posts a request to start a raid and maps the reply into battle preparing state args. The
 * constructor adds the action log parameters converter to the JSON serializer. Errors take two
 * routes. An API error coded OpponentHasShield raises OpponentHasShieldError and skips the base
 * API handling. ProcessResponseError raises InitiateBattleError on each call and then hands the
 * result to the base.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;
using System;

public sealed class InitiateRaidOperation : AuthorizedOperation<BattlePreparingStateEventArgs>
{
	/// <summary>
	/// Raised on every ProcessResponseError call, whatever the result holds.
	/// </summary>
	public event Action InitiateBattleError;
    /// <summary>
    /// Raised only for the OpponentHasShield API error code.
    /// </summary>
    public event Action OpponentHasShieldError;

	public InitiateRaidOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url) : base(webClient, operationsFailureHandler, url)
	{
		// The cast assumes the base Serializer is a JSONSerializer.
		var jsonSerializer = (JSONSerializer)Serializer;
		jsonSerializer.Settings.Converters.Add(new ActionLogParametersConverter());

		RestRequestType = RequestType.Post;
	}

    protected override Type GetResponseOkObjectType()
    {
		return typeof(ResponseOk<BattlePreparingStateDTO>);
	}

    protected override BattlePreparingStateEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
		ResponseOk<BattlePreparingStateDTO> response = (ResponseOk<BattlePreparingStateDTO>) responseOk;
		BattlePreparingStateDTO battlePreparingStateDTO = response.Content;

		var battlePreparingStateData = EntitiesDtoMapper.ToEntity(battlePreparingStateDTO);

		return new BattlePreparingStateEventArgs(battlePreparingStateData);
    }

    protected override void ProcessApiError(ResponseError responseError)
    {
        // OpponentHasShield is handled only here. All other codes are passed to the base.
        switch(responseError.Code)
        {
			case ApiErrorCode.OpponentHasShield:
				OnOpponentHasShieldError();
				break;
			default:
                base.ProcessApiError(responseError);
                break;
        }
    }

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
		// Subscribers are notified before the base processes the error result.
		OnInitiateBattleError();

        base.ProcessResponseError(errorHandleResult);
    }

	private void OnInitiateBattleError()
	{
		if (InitiateBattleError != null)
		{
			InitiateBattleError();
		}
	}

	private void OnOpponentHasShieldError()
	{
		if (OpponentHasShieldError != null)
		{
			OpponentHasShieldError();
		}
	}
}
