/*
 * A POST request that starts a farm mission and returns the battle-preparing state. Every error
 * response raises InitiateMissionError after the normal handling, and a FarmNotFound API error
 * also raises FarmNotFoundError on the way.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class InitiateFarmMissionOperation : AuthorizedOperation<BattlePreparingStateEventArgs>
{
    #region Events

    /// <summary>
    /// InitiateMissionError fires for every error response. FarmNotFoundError fires only for the
    /// FarmNotFound code that arrives with a 409 or 500.
    /// </summary>
    public event Action InitiateMissionError;
    public event Action FarmNotFoundError;

    #endregion

    public InitiateFarmMissionOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.POST;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof (ResponseOk<BattlePreparingStateDTO>);
    }

    protected override BattlePreparingStateEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var battlePreparingStateDto = ((ResponseOk<BattlePreparingStateDTO>)responseOk).Content;
        Logger.Log("Process Initiate Farm Mission operation response.", LogTags.NETWORKING);
        return new BattlePreparingStateEventArgs(EntitiesDtoMapper.ToEntity(battlePreparingStateDto));
    }

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        // Base handling runs first, so a FarmNotFound error raises FarmNotFoundError before
        // InitiateMissionError, and a 401 reaches the failure handler before InitiateMissionError.
        base.ProcessResponseError(errorHandleResult);
        OnInitiateMissionError();
    }

    protected override void ProcessApiError(ResponseError responseError)
    {
        var apiErrorCode = responseError.Code;
        switch (apiErrorCode)
        {
            // Handled only through the event. The failure handler is neither called nor shown a
            // popup for this code.
            case ApiErrorCode.FarmNotFound:
                Logger.Log("Farm not found.", LogTags.NETWORKING);
                OnFarmNotFoundError();
                break;
            default:
                base.ProcessApiError(responseError);
                break;
        }
    }

    private void OnInitiateMissionError()
    {
        if (InitiateMissionError != null)
        {
            InitiateMissionError.Invoke();
        }
    }

    private void OnFarmNotFoundError()
    {
        if (FarmNotFoundError != null)
        {
            FarmNotFoundError.Invoke();
        }
    }
}
