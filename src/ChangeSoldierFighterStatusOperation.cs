using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;

/// <summary>
/// Implements the change soldier fighter status operation.
/// </summary>
public class ChangeSoldierFighterStatusOperation : AuthorizedOperation<EventArgs> {
    /// <summary>
    /// Inits a new instance of the <see cref="ChangeSoldierFighterStatusOperation"/> class.
    /// </summary>
    /// <param name="webClient">The Web client.</param>
    /// <param name="operationsFailureHandler">The operations failure handler.</param>
    /// <param name="url">The Web client url.</param>
    public ChangeSoldierFighterStatusOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url) {
        // Sent as a PUT. No response body is read, because success yields only an empty event
        // argument.
        RestRequestType = RequestType.Put;
    }

    /// <inheritdoc />
    protected override EventArgs GetSucceededArgs(ResponseOk responseOk) {
        // The reply content is ignored. Callers learn only that the status change succeeded and
        // must refresh soldier state some other way.
        return EventArgs.Empty;
    }
}
