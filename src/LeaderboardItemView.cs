using System.Globalization;
using UnityEngine;

/// <summary>
/// Row of the leaderboards: the place, the army's name and its rating; rows of particular
/// leaderboards add their own parts.
/// </summary>
public class LeaderboardItemView : UIAlternantBackItemView
{
    [SerializeField]
    [Tooltip("Label with the place in the leaderboard.")]
    private UILabel positionLabel;

    [SerializeField]
    [Tooltip("Label with the name of the army.")]
    private UILabel armyNameLabel;

    [SerializeField]
    [Tooltip("Label with the rating of the army.")]
    private UILabel ratingLabel;

    /// <summary>
    /// Gets the statistics of the player of the row.
    /// </summary>
    public PlayerStats PlayerStats { get; private set; }

    /// <summary>
    /// Gets the place of the row, counted from 1.
    /// </summary>
    public int Position { get; private set; }

    /// <summary>
    /// Shows the player's statistics at the place.
    /// </summary>
    /// <param name="playerStats">The player's statistics.</param>
    /// <param name="position">The place, counted from 1.</param>
    public virtual void Initialize(PlayerStats playerStats, int position)
    {
        this.PlayerStats = playerStats;
        this.Position = position;
        this.IsEven = position % 2 == 0;

        if (this.positionLabel != null)
        {
            this.positionLabel.text = position.ToString(CultureInfo.InvariantCulture);
        }

        if (this.armyNameLabel != null)
        {
            this.armyNameLabel.text = playerStats.PlayerName;
        }

        if (this.ratingLabel != null)
        {
            this.ratingLabel.text = playerStats.GameRating.ToString(CultureInfo.InvariantCulture);
        }
    }
}
