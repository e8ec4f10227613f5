using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Script representing the front view of some reward for any reason.
/// Particularly that could be a card in chest, or any other method of rewarding player.
/// </summary>
public abstract class ChestRewardView : MonoBehaviour
{
    [Tooltip("Title annotating the reward.")]
    [SerializeField]
    private UILabel titleLabel;

    protected void SetTitle(string titleText)
    {
        titleLabel.text = titleText;
    }

    public abstract void Setup(PlayerReward reward);

    public abstract bool CanShow(IList<PlayerRewardComponent> rewardComponents);

    /// <summary>
    /// Each view supplies the screen point and effect data used when the reward is collected.
    /// </summary>
    public abstract RewardCollectVisualizationSettings CollectVisualizationSettings { get; }

    #region Constants

    /// <summary>
    /// Collect effects last half of the normalised collect time.
    /// </summary>
    protected const float COLLECT_FX_NORMALIZED_DURATION = 0.5f;

    #endregion
}
