/*
 * A PATCH request that synchronizes farm missions. It writes the returned farm progress into local
 * storage and then finishes through the shared success path, which returns EventArgs.Empty.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class SynchronizeFarmMissionsOperation : AuthorizedOperation<EventArgs>
{
    public SynchronizeFarmMissionsOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.PATCH;
    }

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<FarmProgressDTO>);
    }

    /// <summary>
    /// Overrides the base success handling so the farm DTO can be stored before the shared
    /// processing runs.
    /// </summary>
    protected override EventArgs ProcessResponseOk(object response)
    {
        var farmProgress = ((ResponseOk<FarmProgressDTO>)response).Content;
        var missions = farmProgress.Missions;
        // Storage is updated before base.ProcessResponseOk, so the local farm data changes before
        // the server time offset is updated and before the result is produced.
        UpdateStorageUtility.UpdateFarmStorage(farmProgress);
        Logger.Log(string.Format("Process Synchronize Farm Missions operation response. Version {0}, Has missions {1}. Time remaining {2}.", farmProgress.MissionsVersion, missions != null, farmProgress.Timer.RemainingTime), LogTags.NETWORKING);
        // The base call casts to ResponseOk, updates the server time offset and then calls
        // GetSucceededArgs below.
        return base.ProcessResponseOk(response);
    }

    protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        // The data has already been stored above, so subscribers are only told that the request
        // succeeded.
        return EventArgs.Empty;
    }
}
