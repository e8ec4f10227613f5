/*
 * PvP mission button. Setup chooses one of three states. Coming soon gives a shaded look without
 * the lock icon, hides the rank icon and puts the mission type name in the name label. Upcoming,
 * when settings have no opponent, shows the countdown and shades the button. With an opponent it
 * shows the name and a rank icon derived from rating, plus lock and shade if the opponent is
 * unavailable. Setting up an opponent also writes MissionLocation into the opponent's
 * BattleLocation and stores its raid id, which a click uses to open the PvP screen.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class UIPvpButton : UIMissionTypeSelectionButton
{
    private const string PRIVATE_RANK_ICON_NAME = "Private";

    [Tooltip("Pivot object of all elements visualizing opponent info.")]
    [SerializeField]
    private GameObject opponentInfoPivot;
    [Tooltip("Label showing the name of the opponent.")]
    [SerializeField]
    private UILabel opponentNameLabel;
    [Tooltip("Sprite visualizing the rank of the opponent.")]
    [SerializeField]
    private UISprite rankIcon;
    [Tooltip("Object which visualizes unavailability of the PvP mission.")]
    [SerializeField]
    private UIWidget lockIcon;
    [Tooltip("View which visualizes the countdown of time to the moment, when next PvP opponent become available.")]
    [SerializeField]
    private TimerView missionAwaitingCountdown;

    private string opponentId;
    private bool isUpcomingMission;
    private bool isCommingSoonMission;

    public override MissionType MissionType
    {
        get
        {
            return MissionType.Pvp;
        }
    }

    public override void Setup(MissionButtonSettings settings)
    {
        var sett = (PvpButtonSettings)settings;
        Setup(sett);
    }

    protected override void OnClicked()
    {
        if (isCommingSoonMission)
        {
            ShowComingSoonMissionHint();
        }
        else if (isUpcomingMission)
        {
            Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "PvpAwaitingHint"), Color.white);
        }
        else
        {
            MenuScreensController.MilitaryBase.ShowPvpScreen(opponentId);
        }
    }

    private void Setup(PvpButtonSettings settings)
    {
        isCommingSoonMission = settings.IsMissionTypeCommingSoon;
        if (isCommingSoonMission)
        {
            SetupCommingSoon(settings);
        }
        else
        {
            // A null Opponent marks the upcoming state. The flag is stored so that OnClicked shows
            // the awaiting hint.
            isUpcomingMission = settings.Opponent == null;
            SetVisibleUpcomingMissionInfo(isUpcomingMission);
            SetVisibleOpponentInfo(!isUpcomingMission);

            if (isUpcomingMission)
            {
                SetupUpcomingMissionInfo(settings.CountdownTimer);
            }
            else
            {
                SetupOpponentInfo(settings.Opponent);
            }            
        }
    }

    private void SetupCommingSoon(PvpButtonSettings settings)
    {
        // showLock is false here and in the upcoming state. Those states get shade and no blink
        // but never the lock icon, which appears only for an unavailable opponent.
        SetAvailableState(false, false);
        rankIcon.gameObject.SetActive(false);
        opponentNameLabel.text = Loc.GetTranslation("OpponentSelectionScreen", settings.MissionType.ToString());
    }

    private void SetupUpcomingMissionInfo(ITimer timer)
    {
        missionAwaitingCountdown.Show(timer, TimeSpanStringFormat.ShortCoupleTimeComponent);
        SetAvailableState(false, false);
    }

    private void SetupOpponentInfo(OpponentData opponent)
    {
        var configProvider = new GameConfigProvider();
        var raidOpponent = opponent.RaidOpponentData;
        var rating = raidOpponent.GameRating;
        // The rank is derived from the opponent's rating through GameConfigProvider, not read from
        // the opponent data.
        var rank = configProvider.GetPlayerRank(rating);
        // This writes into the OpponentData from the settings, so MissionLocation must be set
        // before Setup is called.
        opponent.BattleLocation = MissionLocation.ToBattleLocationName();
        opponentId = raidOpponent.Id;

        opponentNameLabel.text = raidOpponent.Name;
        SetRankIcon(rank);
        
        SetAvailableState(opponent.IsAvailable, true);
    }

    private void SetVisibleOpponentInfo(bool isVisible)
    {
        opponentInfoPivot.SetActive(isVisible);
    }

    private void SetVisibleUpcomingMissionInfo(bool isVisible)
    {
        missionAwaitingCountdown.gameObject.SetActive(isVisible);
    }

    private void SetRankIcon(PlayerRank rank)
    {
        rankIcon.gameObject.SetActive(true);
        rankIcon.spriteName = rank.ToString();

        // The rank enum name is tried as a sprite name. If the atlas has no sprite by that name,
        // the Private icon is used instead.
        if (!rankIcon.atlas.spriteList.Contains(rankIcon.GetAtlasSprite()))
        {
            rankIcon.spriteName = PRIVATE_RANK_ICON_NAME;
        }
    }

    private void SetAvailableState(bool isAvailable, bool showLock)
    {
        lockIcon.gameObject.SetActive(!isAvailable && showLock);
        SetShadeState(!isAvailable);
        SetEnabledBlinkAnimation(isAvailable);
    }
}
