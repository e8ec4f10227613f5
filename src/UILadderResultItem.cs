using System.Globalization;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Row of the rewards of a ladder for one range of places, for example "4 - 10": the range, its
/// medal, and the gold, cash and skill points it brings.
/// </summary>
public sealed class UILadderResultItem : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label with the range of places.")]
    private UILabel positionsLabel;

    [SerializeField]
    [Tooltip("Medal of the range; its sprite is the prefix and the number of the range, for example \"LadderPrize0\".")]
    private UISprite prizeIcon;

    [SerializeField]
    [Tooltip("Prefix of the names of the medals' sprites.")]
    private string prizeIconPrefix = "LadderPrize";

    [SerializeField]
    [Tooltip("Label with the gold of the reward.")]
    private UILabel goldLabel;

    [SerializeField]
    [Tooltip("Label with the cash of the reward.")]
    private UILabel cashLabel;

    [SerializeField]
    [Tooltip("Label with the skill points of the reward.")]
    private UILabel skillPointsLabel;

    /// <summary>
    /// Shows the reward of the range of places.
    /// </summary>
    /// <param name="reward">The reward of the range.</param>
    /// <param name="index">The number of the range, 0 for the best places.</param>
    /// <param name="positionFrom">The first place of the range, counted from 0.</param>
    /// <param name="positionTo">The last place of the range, counted from 0.</param>
    public void Initialize(PlayerReward reward, int index, int positionFrom, int positionTo)
    {
        // Places are shown counted from 1.
        int first = positionFrom + 1;
        int last = positionTo + 1;
        this.positionsLabel.text = first == last
            ? first.ToString(CultureInfo.InvariantCulture)
            : string.Format(CultureInfo.InvariantCulture, "{0} - {1}", first, last);

        if (this.prizeIcon != null)
        {
            this.prizeIcon.SetSpritePicture(this.prizeIconPrefix + index.ToString(CultureInfo.InvariantCulture));
        }

        SetAmount(this.goldLabel, reward.Money.Real);
        SetAmount(this.cashLabel, reward.Money.Virtual);
        SetAmount(this.skillPointsLabel, reward.SkillPoints);
    }

    private static void SetAmount(UILabel label, long amount)
    {
        if (label == null)
        {
            return;
        }

        label.gameObject.SetActive(amount > 0);
        label.text = amount.ToString(CultureInfo.InvariantCulture);
    }
}
