/*
 * Boss mission button with three states chosen in Setup. Coming soon shows only the coming-soon
 * pivot, shaded and without blinking. Awaiting, when BossId is empty, shows the progress bar and
 * approach label, also shaded and still. Available shows the name and the availability countdown,
 * fully opaque and blinking. OnClicked follows the same flags and stored id, showing the campaign
 * hint, an awaiting hint or the boss briefing, so Setup has to run before any click.
 */
using UnityEngine;

public sealed class UIBossButton : UIMissionTypeSelectionButton
{
    [Tooltip("Label showing name of the boss.")]
    [SerializeField]
    private UILabel nameLabel;
    [Tooltip("View showing the countdown of the time the boss stays available.")]
    [SerializeField]
    private TimerView bossAvailableCountdown;
    [SerializeField]
    [Tooltip("Pivot object of all elements visualizing boss awaiting info.")]
    private GameObject bossAwaitingInfoPivot;
    [Tooltip("Pivot object of all elements visualizing boss coming soon state.")]
    [SerializeField]
    private GameObject bossComingSoonPivot;
    [Tooltip("Progress bar showing progress of the boss awaiting.")]
    [SerializeField]
    private UIProgressBar bossProgress;
    [Tooltip("Label showing how close the boss is.")]
    [SerializeField]
    private UILabel bossApproachLable;

    private string missionId;
    private bool isCommingSoonMission;

    public override MissionType MissionType
    {
        get
        {
            return MissionType.Boss;
        }
    }

    public override void Setup(MissionButtonSettings settings)
    {
        // Settings of any other type throw InvalidCastException here. A null passes the cast and
        // then fails on the first member access inside Setup.
        var sett = (BossButtonSettings)settings;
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
                Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "BossAwaitingHint"), Color.white);
            }
            else
            {
                MenuScreensController.MilitaryBase.ShowBossBriefing(missionId);
            }
        }
    }

    private void Setup(BossButtonSettings settings)
    {
        // In the coming-soon branch missionId keeps its value from any earlier Setup; OnClicked
        // does not read it while this flag is set.
        isCommingSoonMission = settings.IsMissionTypeCommingSoon;
        if (isCommingSoonMission)
        {
            SetupCommingSoon();
        }
        else
        {
            missionId = settings.BossId;

            var isAwaitingInfo = string.IsNullOrEmpty(missionId);
            // The coming-soon pivot is hidden explicitly because an earlier coming-soon Setup may
            // have shown it.
            SetBossComingSoonInfo(false);
            SetVisibleUpcomingBossInfo(isAwaitingInfo);
            SetVisibleBossInfo(!isAwaitingInfo);
            SetShadeState(isAwaitingInfo);
            SetEnabledBlinkAnimation(!isAwaitingInfo);

            if (isAwaitingInfo)
            {
                // The second argument is the size of the progress window. With
                // WinsLeftCountToShowBossProgress 4 it is 5, so 4 wins left already gives progress
                // (5-4)/5 = 0.2 rather than zero.
                SetupUpcomingBossInfo(settings.WinsLeftToReceiveBoss, settings.WinsLeftCountToShowBossProgress + 1);
            }
            else
            {
                SetupBossInfo(settings.BossName, settings.BossAvailableCountdown);
            }
        }
    }

    private void SetupCommingSoon()
    {
        SetVisibleUpcomingBossInfo(false);
        SetVisibleBossInfo(false);
        SetShadeState(true);
        SetEnabledBlinkAnimation(false);
        SetBossComingSoonInfo(true);
    }

    private void SetVisibleBossInfo(bool isVisible)
    {
        bossAvailableCountdown.gameObject.SetActive(isVisible);
    }

    private void SetVisibleUpcomingBossInfo(bool isVisible)
    {
        bossAwaitingInfoPivot.SetActive(isVisible);
    }

    private void SetBossComingSoonInfo(bool isVisible)
    {
        bossComingSoonPivot.SetActive(isVisible);
    }

    private void SetupUpcomingBossInfo(int winsLeft, int winsLeftToBecomeVisible)
    {
        // This is the fraction of the window already won. With a window of 5 and 2 wins left,
        // (5-2)/5 = 0.6, so the close label is chosen. With 4 left the result is 0.2, which picks
        // the coming label.
        var progress = (winsLeftToBecomeVisible - winsLeft) / (float)winsLeftToBecomeVisible;
        var approachStringId = progress < 0.5f ? "BossIsCommingLabel" : "BossIsCloseLabel";
        bossApproachLable.text = Loc.GetTranslation("OpponentSelectionScreen", approachStringId);
        bossProgress.value = progress;
    }

    private void SetupBossInfo(string bossName, ITimer timer)
    {
        nameLabel.text = bossName;
        bossAvailableCountdown.Show(timer, TimeSpanStringFormat.ShortCoupleTimeComponent);
    }
}
