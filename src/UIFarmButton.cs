/*
 * Farm mission button with three states chosen in Setup. Coming soon shows the farm info pivot
 * with the localized mission type name, shaded and without blinking. Upcoming, when FarmMissionId
 * is empty, shows only the countdown and is shaded. Available shows the farm name, fully opaque
 * and blinking. OnClicked uses the same flag and stored id to show the campaign hint, an awaiting
 * hint or the farm briefing.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class UIFarmButton : UIMissionTypeSelectionButton
{
    [Tooltip("Label visualizing the name of the farm.")]
    [SerializeField]
    private UILabel nameLabel;
    [Tooltip("Pivot object of all elements visualizing farm info.")]
    [SerializeField]
    private GameObject farmInfoPivot;
    [SerializeField]
    [Tooltip("View which visualizes the countdown of time to the moment, when next PvP opponent become available.")]
    private TimerView countdownView;

    private string missionId;
    private bool isCommingSoonMission;

    public override MissionType MissionType
    {
        get
        {
            return MissionType.Farm;
        }
    }

    public override void Setup(MissionButtonSettings settings)
    {
        var sett = (FarmButtonSettings)settings;
        Setup(sett);
    }

    protected override void OnClicked()
    {
        if (isCommingSoonMission)
        {
            ShowComingSoonMissionHint();    
        }
        else
        {
            if (string.IsNullOrEmpty(missionId))
            {
                Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "FarmAwaitingHint"), Color.white);
            }
            else
            {
                MenuScreensController.MilitaryBase.ShowFarmBriefing(missionId);
            }
        }
    }

    private void Setup(FarmButtonSettings settings)
    {
        // missionId is updated only outside the coming-soon branch; clicks do not read it while
        // this flag is set.
        isCommingSoonMission = settings.IsMissionTypeCommingSoon;
        if (isCommingSoonMission)
        {
            SetupCommingSoon(settings);
        }
        else
        {
            // A null or empty FarmMissionId means no farm is ready yet. The same value is stored
            // in missionId, so OnClicked reaches the same result.
            var isUpcomingMission = string.IsNullOrEmpty(settings.FarmMissionId);
            missionId = settings.FarmMissionId;
            SetVisibleUpcomingMissionInfo(isUpcomingMission);
            SetVisibleFarmInfo(!isUpcomingMission);
            SetShadeState(isUpcomingMission);
            SetEnabledBlinkAnimation(!isUpcomingMission);

            if (isUpcomingMission)
            {
                SetupUpcomingMissionInfo(settings.CountdownTimer);
            }
            else
            {
                SetupOpponentInfo(settings.FarmName);
            }
        }

    }

    private void SetupCommingSoon(FarmButtonSettings settings)
    {
        SetVisibleUpcomingMissionInfo(false);
        SetVisibleFarmInfo(true);
        SetShadeState(true);
        SetEnabledBlinkAnimation(false);
        // The mission type's enum name is used as the localization key, so the label shows the
        // mission type's name in place of a farm name.
        var nameId = Loc.GetTranslation("OpponentSelectionScreen", settings.MissionType.ToString());
        SetupOpponentInfo(nameId);
    }

    private void SetupUpcomingMissionInfo(ITimer timer)
    {
        countdownView.Show(timer, TimeSpanStringFormat.ShortCoupleTimeComponent);
    }

    private void SetupOpponentInfo(string farmName)
    {
        nameLabel.text = farmName;
    }

    private void SetVisibleFarmInfo(bool isVisible)
    {
        farmInfoPivot.SetActive(isVisible);
    }

    private void SetVisibleUpcomingMissionInfo(bool isVisible)
    {
        countdownView.gameObject.SetActive(isVisible);
    }
}
