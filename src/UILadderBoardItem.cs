using System;
using System.Globalization;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Represents ladder board item.
/// </summary>
public class UILadderBoardItem : UIAlternantBackItemView
{
    #region Constants
    
    /// <summary>
    /// The group index is shifted to one-based, as in EndLadderView.
    /// </summary>
    private const string REWARD_INDICATOR_SPRITE_NAME_TEMPLATE = "Ladder{0}p";

    private const string REWARD_POSITION_BACKGROUND_SPRITE_NAME = "EmptySlot";

    private const string DEFAULT_POSITION_BACKGROUND_SPRITE_NAME = "BattleResultsItemProgressbar";

    private const string ICON_SPRITE_NAME_TEMPLATE = "Icon{0}";

    #endregion

    #region Fields

    /// <summary>
    /// Army name label.
    /// </summary>
    [SerializeField]
    [Tooltip("Army name label.")]
    private UILabel armyName;

    /// <summary>
    /// Battles label.
    /// </summary>
    [Tooltip("Battles count label.")]
    [SerializeField]
    private UILabel battlesLabel;

    /// <summary>
    /// Level label.
    /// </summary>
    [Tooltip("Ladder level label.")]
    [SerializeField]
    private UILabel levelLabel;

    /// <summary>
    /// Ladder icon.
    /// </summary>
    [SerializeField]
    [Tooltip("Ladder icon.")]
    private UISprite ladderIcon;

    /// <summary>
    /// Background what indicating whether item is selected.
    /// </summary>
    [Tooltip("Background indicating whether item is selected.")]
    [SerializeField]
    private GameObject backgroundSelected;

    /// <summary>
    /// Indicator with reward sprite.
    /// </summary>
    [Tooltip("Reward leaderboard position indicator (gold, silver, bronze, etc.).")]
    [SerializeField]
    private UISprite rewardIndicatorSprite;

    /// <summary>
    /// Sprite with background for the leaderboard position label.
    /// </summary>
    [Tooltip("Leaderboard position background.")]
    [SerializeField]
    private UISprite leaderboardPositionBackground;

    /// <summary>
    /// Label of the leaderboards position.
    /// </summary>
    [Tooltip("Label for showing position in ladder leaderboard.")]
    [SerializeField]
    private UILabel leaderboardPositionLabel;

    /// <summary>
    /// Color of the highlights.
    /// </summary>
    private readonly Color32 highlightColor = new Color32(98, 81, 57, 255);

    #endregion

    #region Public methods

    /// <summary>
    /// Initializes item by view model.
    /// </summary>
    /// <param name="ladderStats"> Ladder participant stats. </param>
    /// <param name="ladderName"> Ladder name. </param>
    /// <param name="leaderboardPosition"> Leaderboard position. </param>
    /// <param name="awardedGroupIndex"> Awarded group index. </param>
    public void Initialize(LadderParticipantStats ladderStats, string ladderName, int leaderboardPosition, int awardedGroupIndex)
    {
        SetupLeaderboardPositionIndicator(leaderboardPosition, awardedGroupIndex);
        armyName.text = ladderStats.PlayerName;
        ladderIcon.spriteName = string.Format(ICON_SPRITE_NAME_TEMPLATE, ladderName);
        ladderIcon.MakePixelPerfect();

        battlesLabel.text = Loc.GetFormatedTranslation(
            "Ladder",
            "BattlesNumber",
            ladderStats.LadderBattlesCount.ToString(CultureInfo.InvariantCulture));

        levelLabel.text = ladderStats.LadderLevel.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Hightlights background of the item.
    /// </summary>
    public void Highlight()
    {
        backgroundSelected.SetActive(true);
        // Changes the shared background color; no un-highlight is shown, so reused items would
        // keep it.
        Background.color = highlightColor;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Setups leaderboard position indicator.
    /// </summary>
    /// <param name="leaderboardPosition"> Leaderboard position. </param>
    /// <param name="awardedGroupIndex"> Awarded group index. </param>
    private void SetupLeaderboardPositionIndicator(int leaderboardPosition, int awardedGroupIndex)
    {
        // A group index of -1 gives "Ladder0p"; any index without a matching sprite falls back to
        // the plain background.
        var indicatorSpriteName = string.Format(REWARD_INDICATOR_SPRITE_NAME_TEMPLATE, awardedGroupIndex + 1);
        var atlasSpriteNames = rewardIndicatorSprite.atlas.GetListOfSprites();
        if (atlasSpriteNames.Contains(indicatorSpriteName))
        {
            rewardIndicatorSprite.gameObject.SetActive(true);
            rewardIndicatorSprite.spriteName = indicatorSpriteName;
            leaderboardPositionBackground.spriteName = REWARD_POSITION_BACKGROUND_SPRITE_NAME;
        }
        else
        {
            rewardIndicatorSprite.gameObject.SetActive(false);
            leaderboardPositionBackground.spriteName = DEFAULT_POSITION_BACKGROUND_SPRITE_NAME;
        }

        leaderboardPositionLabel.text = leaderboardPosition.ToString();
    }

    #endregion
}
