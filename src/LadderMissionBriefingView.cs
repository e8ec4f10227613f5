using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Briefing of a ladder's opponent: the ladder's name, description and level, the battles fought,
/// and the buttons to attack, to see the ladder's leaderboard and to go home.
/// </summary>
public sealed class LadderMissionBriefingView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label with the name of the ladder.")]
    private UILabel ladderNameLabel;

    [SerializeField]
    [Tooltip("Label with the short description of the ladder.")]
    private UILabel descriptionLabel;

    [SerializeField]
    [Tooltip("Label with the level of the ladder.")]
    private UILabel levelLabel;

    [SerializeField]
    [Tooltip("Label with the number of battles fought on the ladder.")]
    private UILabel battlesLabel;

    [SerializeField]
    [Tooltip("View of the reward of the ladder's mission.")]
    private RewardView rewardView;

    [SerializeField]
    [Tooltip("Button that starts the battle.")]
    private UIEventButton attackButton;

    [SerializeField]
    [Tooltip("Button that goes home.")]
    private UIEventButton homeButton;

    [SerializeField]
    [Tooltip("Button that shows the ladder's leaderboard.")]
    private UIEventButton leaderboardButton;

    /// <summary>
    /// Raised when the player starts the battle.
    /// </summary>
    public event Action AttackButtonClick;

    /// <summary>
    /// Raised when the player goes home.
    /// </summary>
    public event Action HomeButtonClick;

    /// <summary>
    /// Raised when the player asks for the ladder's leaderboard.
    /// </summary>
    public event Action LeaderboardButtonClick;

    private void Awake()
    {
        this.attackButton.Click += () => Raise(this.AttackButtonClick);
        this.homeButton.Click += () => Raise(this.HomeButtonClick);
        this.leaderboardButton.Click += () => Raise(this.LeaderboardButtonClick);
    }

    /// <summary>
    /// Shows the ladder's opponent.
    /// </summary>
    /// <param name="opponent">The opponent.</param>
    public void SetupView(LadderOpponent opponent)
    {
        this.ladderNameLabel.text = Loc.GetTranslation("Ladder", opponent.NameLocalizationKey);
        if (this.descriptionLabel != null)
        {
            this.descriptionLabel.text = LocUtils.Ladder.GetLadderShortDescription(opponent.NameLocalizationKey);
        }

        this.levelLabel.text = opponent.Level.ToString(CultureInfo.InvariantCulture);
        if (this.battlesLabel != null)
        {
            this.battlesLabel.text = Loc.GetFormatedTranslation("Ladder", "BattlesNumber", opponent.BattlesCount.ToString(CultureInfo.InvariantCulture));
        }

        if (this.rewardView != null && opponent.Mission != null && opponent.Mission.Reward != null)
        {
            this.rewardView.Show(opponent.Mission.Reward, false);
        }
    }

    private static void Raise(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }
}
