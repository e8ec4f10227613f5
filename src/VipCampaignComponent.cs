/*
 * Adapts the mission component to VIP campaign battles. It overrides continuing a mission and adds
 * initiating a mission and collecting a stage reward. Each builds a URL under the game's server
 * URL and returns a new typed operation. Game, WebClient and the failure handler come from the
 * base type.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.Unity.Common.Networking.Rest;

using System.Collections.Generic;
using Dranera.PocketTroopers;

public sealed class VipCampaignComponent : MissionComponent, IMissionComponent, IVipCampaignComponent
{
    public VipCampaignComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    /// <summary>
    /// The override sends continuation to the VIP campaign endpoint; the default target pairs go to
    /// the operation, not into the URL.
    /// </summary>
    public override ContinueBattleOperation ContinueMission(IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> defaultTargets)
    {
        Logger.Log("Create continue VIP campaign mission.");

        var url = Game.ServerUrl + "/api/battles/vipcampaign/continue";

        return new ContinueBattleOperation(WebClient, PocketTroopsOperationsFailureHandler, url, defaultTargets);
    }

    public InitiateVipCampaignMissionOperation InitiateMission(string missionId)
    {
        Logger.Log(string.Format("Create initiate VIP campaign mission. Mission id {0}.", missionId));

        var urlMask = Game.ServerUrl + "/api/battles/vipcampaign/initiate/{0}";
        
        var url = string.Format(urlMask, missionId);

        return new InitiateVipCampaignMissionOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
    }

    public CollectVipCampaignRewardOperation CollectStageReward(string vipCampaignId, string stageId)
    {
        Logger.Log(string.Format("Create collect VIP campaign stage reward operation. VIP Campaign Id {0}, Stage id {1}.", vipCampaignId, stageId));

        // The campaign id comes before the stage id, so campaign "c" and stage "s" give
        // .../vipcampaign/c/collect/s.
        var urlMask = Game.ServerUrl + "/api/battles/vipcampaign/{0}/collect/{1}";
        
        var url = string.Format(urlMask, vipCampaignId, stageId);

        return new CollectVipCampaignRewardOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
    }
}
