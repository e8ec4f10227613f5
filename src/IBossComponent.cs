/*
 * Starts a boss mission by id; continuing and leaving come from IMissionComponent.
 */
using Dranera.Unity.Common.Core;

public interface IBossComponent : IMissionComponent
{
    InitiateBossMissionOperation InitiateMission(string missionId);
}
