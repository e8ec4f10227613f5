/*
 * Posts a request to start a ladder mission and, on success, converts the battle preparation DTO
 * into the entity carried by BattlePreparingStateEventArgs. Every response error also raises
 * InitiateBattleError before the base error handling runs.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class InitiateLadderMissionOperation : AuthorizedOperation<BattlePreparingStateEventArgs>
{
    /// <summary>
    /// Carries no data, so subscribers learn only that the start failed, not why.
    /// </summary>
    public event Action InitiateBattleError;

    public InitiateLadderMissionOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Post;
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<BattlePreparingStateDTO>);
    }

    protected override BattlePreparingStateEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var result = ((ResponseOk<BattlePreparingStateDTO>)responseOk).Content;
        Logger.Log("Process Initiate Ladder Mission operation response.", "NETWORKING");

        return new BattlePreparingStateEventArgs(result.ToEntity());
    }

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        // The event is raised first and the base processing still runs, so listeners hear of every
        // response error without the shared handling being skipped.
        OnInitiateBattleError();
        base.ProcessResponseError(errorHandleResult);
    }

    private void OnInitiateBattleError()
    {
        Action handler = InitiateBattleError;
        if (handler != null)
        {
            handler();
        }
    }
}
