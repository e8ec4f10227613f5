/*
 * Starts the campaign mission; unlike other mission components, it takes no id.
 */
using Dranera.Unity.Common.Core;

public interface ICampaignComponent : IMissionComponent
{
    InitiateCampaignMissionOperation InitiateMission();
}
