/*
 * Starts a farm mission by id and synchronizes a farm summary storage.
 */
using Dranera.Unity.Common.Core;

public interface IFarmComponent : IMissionComponent
{
    InitiateFarmMissionOperation InitiateMission(string missionId);

    IAsyncOperation<System.EventArgs> Synchronize(FarmSummaryStorage farmSummaryStorage);
}
