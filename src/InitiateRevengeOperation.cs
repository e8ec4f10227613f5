/*
 * A POST request that starts a revenge battle and returns the battle-preparing state. Any error
 * response raises InitiateBattleError before the shared handling runs, and a RaidOpponentHasShield
 * API error also raises OpponentHasShieldError.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class InitiateRevengeOperation : AuthorizedOperation<BattlePreparingStateEventArgs>
{
    #region Events

    public event Action InitiateBattleError;
    public event Action OpponentHasShieldError;

    #endregion

    public InitiateRevengeOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        // The cast throws InvalidCastException if the base class's Serializer is not a
        // JSONSerializer.
        var jsonSerializer = (JSONSerializer)Serializer;
        // Adds the converter so that Dictionary<LogKey, object> values in the response are read
        // with integer values as int and with unknown keys dropped.
        jsonSerializer.Settings.Converters.Add(new ActionLogParametersConverter());
        RestRequestType = RequestType.POST;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<BattlePreparingStateDTO>);
    }

    protected override BattlePreparingStateEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var battlePreparingStateDto = ((ResponseOk<BattlePreparingStateDTO>)responseOk).Content;
        var battlePreparingState = EntitiesDtoMapper.ToEntity(battlePreparingStateDto);
        return new BattlePreparingStateEventArgs(battlePreparingState);
    }

    protected override void ProcessApiError(ResponseError responseError)
    {
        var apiErrorCode = responseError.Code;
        switch (apiErrorCode)
        {
            // This case replaces the base handling. A shielded target raises InitiateBattleError
            // first, from ProcessResponseError, and then OpponentHasShieldError.
            case ApiErrorCode.RaidOpponentHasShield:
                OnOpponentHasShieldError();
                break;
            default:
                base.ProcessApiError(responseError);
                break;
        }
    }

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        // Raised before the base handling for every error status, including 401.
        OnInitiateBattleError();
        base.ProcessResponseError(errorHandleResult);
    }

    private void OnInitiateBattleError()
    {
        if (InitiateBattleError != null)
        {
            InitiateBattleError.Invoke();
        }
    }

    private void OnOpponentHasShieldError()
    {
        if (OpponentHasShieldError != null)
        {
            OpponentHasShieldError.Invoke();
        }
    }
}
