using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Briefing of a mission: its name, level and reward, the attack button and the way back.
/// </summary>
public sealed class MissionBriefingView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label with the name of the mission.")]
    private UILabel missionNameLabel;

    [SerializeField]
    [Tooltip("Label with the level of the mission.")]
    private UILabel levelLabel;

    [SerializeField]
    [Tooltip("View of the mission's reward.")]
    private RewardView rewardView;

    [SerializeField]
    [Tooltip("The attack button.")]
    private BattleInitiationView battleInitiationView;

    [SerializeField]
    [Tooltip("Button that leaves the briefing.")]
    private UIEventButton backButton;

    /// <summary>
    /// Raised when the player starts the battle.
    /// </summary>
    public event Action AttackInitiated;

    /// <summary>
    /// Raised when the player leaves the briefing.
    /// </summary>
    public event Action BackButtonClick;

    private void Awake()
    {
        this.battleInitiationView.AttackInitiated += this.BattleInitiationView_AttackInitiated;
        this.backButton.Click += this.BackButton_Click;
    }

    /// <summary>
    /// Shows the mission.
    /// </summary>
    /// <param name="missionSummary">The mission.</param>
    /// <param name="vipConditionSuccess">True when the mission's VIP condition is met.</param>
    public void SetupView(MissionSummary missionSummary, bool vipConditionSuccess)
    {
        this.missionNameLabel.text = Loc.GetTranslation("Battle", missionSummary.Name);
        if (this.levelLabel != null)
        {
            this.levelLabel.text = missionSummary.Level.ToString(CultureInfo.InvariantCulture);
        }

        if (this.rewardView != null && missionSummary.Reward != null)
        {
            this.rewardView.Show(missionSummary.Reward, false);
        }

        this.battleInitiationView.Show(vipConditionSuccess);
    }

    private void BattleInitiationView_AttackInitiated()
    {
        Raise(this.AttackInitiated);
    }

    private void BackButton_Click()
    {
        Raise(this.BackButtonClick);
    }

    private static void Raise(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }
}
