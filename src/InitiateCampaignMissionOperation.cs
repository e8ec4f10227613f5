/*
 * A POST request that starts a campaign mission and returns the battle-preparing state. Any error
 * response first raises InitiateBattleError and then goes through the shared error handling.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class InitiateCampaignMissionOperation : AuthorizedOperation<BattlePreparingStateEventArgs>
{
    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<BattlePreparingStateDTO>);
    }

    /// <summary>
    /// Raised for every error response, before any failure-handler popup or state refresh runs.
    /// </summary>
    public event Action InitiateBattleError;

    protected override BattlePreparingStateEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var battlePreparingStateDto = ((ResponseOk<BattlePreparingStateDTO>)responseOk).Content;
        Logger.Log("Process Initiate Campaign Mission operation response.", LogTags.NETWORKING);
        return new BattlePreparingStateEventArgs(EntitiesDtoMapper.ToEntity(battlePreparingStateDto));
    }

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        // Runs before the base handling, which is the reverse of the boss and farm operations.
        // Subscribers therefore see the event before any failure-handler reaction.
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

    /// <summary>
    /// The constructor sits at the end of this class but does the same as in the sibling
    /// operations: it sets the request method to POST.
    /// </summary>
    public InitiateCampaignMissionOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.POST;
    }
}
