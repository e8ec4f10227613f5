/*
 * A POST request that starts a boss mission and returns the battle-preparing state. Every error
 * response raises InitiateMissionError after the normal error handling, and a BossNotFound API
 * error also raises BossNotFoundError.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public class InitiateBossMissionOperation : AuthorizedOperation<BattlePreparingStateEventArgs>
{
    public InitiateBossMissionOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.POST;
    }

    /// <summary>
    /// Raised for any error response, including 401 and BossNotFound, so a subscriber can undo
    /// whatever was prepared for the mission start.
    /// </summary>
    public event Action InitiateMissionError;
    public event Action BossNotFoundError;

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<BattlePreparingStateDTO>);
    }

    protected override BattlePreparingStateEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var battlePreparingStateDto = ((ResponseOk<BattlePreparingStateDTO>)responseOk).Content;
        Logger.Log("Process Initiate Boss Mission operation response.", LogTags.NETWORKING);
        return new BattlePreparingStateEventArgs(EntitiesDtoMapper.ToEntity(battlePreparingStateDto));
    }

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        base.ProcessResponseError(errorHandleResult);
        // Raised after the base handling, so for a BossNotFound error the order is
        // BossNotFoundError first, then InitiateMissionError.
        OnInitiateMissionError();
    }

    protected override void ProcessApiError(ResponseError responseError)
    {
        var apiErrorCode = responseError.Code;
        switch (apiErrorCode)
        {
            // Handled only through the event. The failure handler is not called for this code.
            case ApiErrorCode.BossNotFound:
                Logger.Log("Boss not found.", LogTags.NETWORKING);
                OnBossNotFoundError();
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

    private void OnBossNotFoundError()
    {
        if (BossNotFoundError != null)
        {
            BossNotFoundError.Invoke();
        }
    }
}
