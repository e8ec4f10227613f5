using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Briefing of a raid on another player's army: the army's name and rating, the possible reward
/// and the attack button.
/// </summary>
public sealed class PvpBriefingView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label with the name of the army.")]
    private UILabel armyNameLabel;

    [SerializeField]
    [Tooltip("Label with the rating of the army.")]
    private UILabel ratingLabel;

    [SerializeField]
    [Tooltip("View of the possible reward.")]
    private RewardView rewardView;

    [SerializeField]
    [Tooltip("Button that starts the battle.")]
    private UIEventButton attackButton;

    /// <summary>
    /// Raised when the player starts the battle.
    /// </summary>
    public event Action AttackButtonClick;

    private void Awake()
    {
        this.attackButton.Click += this.AttackButton_Click;
    }

    /// <summary>
    /// Shows the opponent; an opponent that is not available cannot be attacked.
    /// </summary>
    /// <param name="opponent">The opponent.</param>
    public void Show(RaidOpponentData opponent)
    {
        this.armyNameLabel.text = opponent.Name;
        this.ratingLabel.text = opponent.GameRating.ToString(CultureInfo.InvariantCulture);
        if (this.rewardView != null && opponent.PossibleReward != null)
        {
            this.rewardView.Show(opponent.PossibleReward, false);
        }

        this.attackButton.isEnabled = opponent.IsAvailable;
    }

    private void AttackButton_Click()
    {
        Action handler = this.AttackButtonClick;
        if (handler != null)
        {
            handler();
        }
    }
}
