/*
 * A GET request that fetches one raid opponent, maps its DTO to an entity and wraps it in
 * OpponentData. A shield error is reported through an event of its own instead of the shared
 * failure handling.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class GetOpponentOperation : AuthorizedOperation<OpponentData>
{
    #region Events

    /// <summary>
    /// Raised when the server answers with RaidOpponentHasShield. In that case the failure handler
    /// is not called for the error.
    /// </summary>
    public event Action OpponentHasShieldError;

    #endregion

    public GetOpponentOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Get;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<RaidOpponentDTO>);
    }

    protected override OpponentData GetSucceededArgs(ResponseOk responseOk)
    {
        var raidOpponentDto = ((ResponseOk<RaidOpponentDTO>)responseOk).Content;
        // The DTO is converted to an entity before wrapping, so OpponentData never holds the raw
        // transfer object.
        var raidOpponentData = EntitiesDtoMapper.ToEntity(raidOpponentDto);
        var opponentData = new OpponentData(raidOpponentData);
        Logger.Log(string.Format("Process GET SINGLE OPPONENT operation response. Opponent army name {0}", opponentData.RaidOpponentData.Name), LogTags.NETWORKING);
        return opponentData;
    }

    protected override void ProcessApiError(ResponseError responseError)
    {
        var apiErrorCode = responseError.Code;
        switch (apiErrorCode)
        {
            // This case replaces the base handling, so no popup or state refresh happens for a
            // shielded opponent. Every other code falls back to the base class.
            case ApiErrorCode.RaidOpponentHasShield:
                OnOpponentHasShieldError();
                break;
            default:
                base.ProcessApiError(responseError);
                break;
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
