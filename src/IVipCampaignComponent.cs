/// <summary>
/// Extends IMissionComponent with starting a VIP campaign mission by id and collecting a stage
/// reward by campaign and stage id.
/// </summary>
public interface IVipCampaignComponent : IMissionComponent
{
    InitiateVipCampaignMissionOperation InitiateMission(string missionId);
    CollectVipCampaignRewardOperation CollectStageReward(string vipCampaignId, string stageId);
}
