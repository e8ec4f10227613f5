/*
 * Campaign mission button. Setup shows "current/total" progress from the settings and blinks until
 * the current mission equals the mission count. A click opens the campaign screen, or the briefing
 * for the first mission while the player's current mission index is still 0.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class UICampaignButton : UIMissionTypeSelectionButton
{
    [SerializeField]
    private UILabel progressLabel;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UIProgressBar progressBar;

    public override MissionType MissionType
    {
        get { return MissionType.Campaign; }
    }

    private Campaign Campaign
    {
        get { return GameContext.Game.Player.Campaign; }
    }

    public override void Setup(MissionButtonSettings settings)
    {
        var sett = (CampaignButtonsSettings)settings;
        Setup(sett);
    }

    protected override void OnClicked()
    {
        // Reads the live campaign state from the game context, not the settings given to Setup.
        var missionIndex = this.Campaign.CurrentMissionIndex;
        if (missionIndex > 0)
        {
            MenuScreensController.MilitaryBase.ShowCampaign();
        }
        else // the player didn't pass the first mission of current campaign yet
        {
            var mission = this.Campaign.GetMission(missionIndex);
            MenuScreensController.MilitaryBase.ShowCampaignBriefing(mission);
        }
    }

    private void Setup(CampaignButtonsSettings settings)
    {
        var currentMission = settings.CurrentMission;
        var missionsCount = settings.MissionsCount;

        progressLabel.text = string.Format("{0}/{1}", currentMission, missionsCount);
        // With CurrentMission 3 and MissionsCount 10 the label reads 3/10 and the bar 0.3. The
        // float cast avoids integer division, which would give 0.
        progressBar.value = currentMission/(float)missionsCount;
        nameLabel.text = settings.CampaignName;

        SetEnabledBlinkAnimation(currentMission != missionsCount);
    }
}
