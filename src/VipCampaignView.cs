/*
 * Pairs the campaign's stages with the stage views by position, giving each the stage, the
 * campaign id and the shared count.
 */
using UnityEngine;

public sealed class VipCampaignView : MonoBehaviour
{
    [SerializeField] private VipCampaignStageView[] stages;

    public void Initialize(VipCampaign campaign, int count)
    {
        var i = 0;
        foreach (var stage in campaign.Stages)
        {
            stages[i].SetStage(stage, campaign.Id, count);
            i++;
        }
    }
}
