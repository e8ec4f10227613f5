/*
 * Ladder mission button. Setup either shows a coming-soon layout with a fixed icon, or stores the
 * ladder opponent and fills name, level, icon, expiration countdown and timer label from it. The
 * button is shaded when the player's rank is below the ladder's required start rank. OnClicked
 * checks the rank again at click time. It then opens the ladder opponent if the ladder is active,
 * opens the ladder board if it is not but the player took part, and otherwise shows a hint. A rank
 * that is too low gets a hint naming the required rank.
 */
using System.Globalization;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class UILadderButton : UIMissionTypeSelectionButton
{
    private const string ICON_SPRITE_NAME_TEMPLATE = "Icon{0}";

    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private UISprite icon;
    [Tooltip("Object visualizing countdown to the moment when ladder becomes inactive.")]
    [SerializeField]
    private TimerView ladderExpirationCountdown;
    [SerializeField]
    private UILabel timerLabel;
    [SerializeField]
    private GameObject infoPivot;
    [SerializeField]
    private GameObject comingSoonPivot;

    private LadderOpponent ladder;
    private bool isCommingSoonMission;

    public override MissionType MissionType
    {
        get { return MissionType.Ladder; }
    }

    public override void Setup(MissionButtonSettings settings)
    {
        var sett = (LadderButtonSettings)settings;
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
            var playerRank = GameContext.Game.Player.Rank;
            // The rank is read again here rather than reusing the Setup result, so a rank gained
            // after Setup counts.
            if (playerRank >= ladder.RequiredStartRank)
            {
                if (ladder.IsActive)
                {
                    MenuScreensController.MilitaryBase.ShowLadderOpponent(ladder);
                }
                else if (ladder.IsParticipant)
                {
                    PopupManager.ShowLadderBoard(ladder);
                }
                else
                {
                    // The ladder is inactive and the player never took part, so only a hint is
                    // shown.
                    ShowCannotOpenLadderResults();
                }

            }
            else
            {
                ShowHigherRankRequiredHint(ladder.RequiredStartRank);
            }
        }       
    }

    private static void ShowCannotOpenLadderResults()
    {
        var hint = Loc.GetTranslation("Hints", "CantShowLadderDetails");
        Singleton<UIHintController>.Instance.ShowHint(hint, Color.white);
    }

    private static void ShowHigherRankRequiredHint(PlayerRank requiredRank)
    {
        var rankString = Loc.GetTranslation("Ranks", requiredRank.ToString());
        var hint = Loc.GetFormatedTranslation("Hints", "RankIsSmallForLadder", rankString);
        Singleton<UIHintController>.Instance.ShowHint(hint, Color.white);
    }

    private void Setup(LadderButtonSettings settings)
    {
        isCommingSoonMission = settings.IsMissionTypeCommingSoon;
        if (isCommingSoonMission)
        {
            SetupCommingSoon();
        }
        else
        {
            ladder = settings.Opponent;
            var playerRank = GameContext.Game.Player.Rank;
            // The comparison is >=, so holding exactly the required rank is enough.
            var isAvailable = playerRank >= ladder.RequiredStartRank;

            comingSoonPivot.SetActive(false);
            infoPivot.SetActive(true);

            SetShadeState(!isAvailable);
            SetEnabledBlinkAnimation(isAvailable);

            // The ladder object itself is passed to the countdown view as the timer it shows.
            ladderExpirationCountdown.Show(ladder, TimeSpanStringFormat.ShortCoupleTimeComponent);
            nameLabel.text = Loc.GetTranslation("Ladder", ladder.NameLocalizationKey);
            levelLabel.text = ladder.Level.ToString(CultureInfo.InvariantCulture);
            // The sprite name is "Icon" followed by the ladder's key, for example "IconLadder2"
            // for key "Ladder2". MakePixelPerfect then resizes the widget to the new sprite.
            icon.spriteName = string.Format(ICON_SPRITE_NAME_TEMPLATE, ladder.NameLocalizationKey);
            icon.MakePixelPerfect();
            // The timer label is shown only while the ladder is active.
            timerLabel.gameObject.SetActive(ladder.IsActive);
        }

    }

    private void SetupCommingSoon()
    {
        SetShadeState(true);
        SetEnabledBlinkAnimation(false);
        comingSoonPivot.SetActive(true);
        infoPivot.SetActive(false);
        // The coming-soon layout always uses the IconLadder1 sprite. The ladder field is left
        // unchanged, and clicks do not read it while the flag is set.
        icon.spriteName = string.Format(ICON_SPRITE_NAME_TEMPLATE, "Ladder1");
        icon.MakePixelPerfect();
    }
}
