using System;
using System.Globalization;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Row of the battle reports for one attack on the player's base: the attacker, the result, how
/// long ago it was, the defense reward, and the buttons to take revenge, to watch the replay and to
/// collect the reward.
/// </summary>
public sealed class BattleReportItemView : UIAlternantBackItemView
{
    [SerializeField]
    [Tooltip("Label with the attacker's name.")]
    private UILabel opponentNameLabel;

    [SerializeField]
    [Tooltip("Label with the result of the defense.")]
    private UILabel resultLabel;

    [SerializeField]
    [Tooltip("Label with the time passed since the battle.")]
    private UILabel timeLabel;

    [SerializeField]
    [Tooltip("Label with the defense reward.")]
    private UILabel rewardLabel;

    [SerializeField]
    [Tooltip("Button that attacks the attacker in return.")]
    private UIEventButton revengeButton;

    [SerializeField]
    [Tooltip("Button that plays the battle again.")]
    private UIEventButton replayButton;

    [SerializeField]
    [Tooltip("Button that collects the defense reward.")]
    private UIEventButton collectButton;

    private BattleReport report;

    /// <summary>
    /// Raised when the player takes revenge on the attacker.
    /// </summary>
    public event Action<RevengeButtonClickEventArgs> RevengeButtonClick;

    /// <summary>
    /// Raised with the battle's id when the player watches the replay.
    /// </summary>
    public event Action<string> ReplayButtonClick;

    /// <summary>
    /// Raised when the player collects the defense reward.
    /// </summary>
    public event Action<CollectDefenseRewardEventArgs> CollectButtonClick;

    private void Awake()
    {
        this.revengeButton.Click += this.RevengeButton_Click;
        this.replayButton.Click += this.ReplayButton_Click;
        this.collectButton.Click += this.CollectButton_Click;
    }

    /// <summary>
    /// Shows the report.
    /// </summary>
    /// <param name="battleReport">The report.</param>
    /// <param name="index">The place of the row, from 0.</param>
    public void Initialize(BattleReport battleReport, int index)
    {
        this.report = battleReport;
        this.IsEven = index % 2 == 0;

        this.opponentNameLabel.text = battleReport.OpponentName;
        this.resultLabel.text = Loc.GetTranslation("Social", "BattleResult" + battleReport.Result);

        TimeSpan passed = ServerTime.UtcNow - battleReport.BattleDate;
        this.timeLabel.text = Loc.GetFormatedTranslation("Social", "BattleTimeAgo", (passed > TimeSpan.Zero ? passed : TimeSpan.Zero).ToShortCoupleTimeComonentString(true));

        bool hasReward = battleReport.DefenseReward != null && battleReport.DefenseReward != Money.Zero;
        this.rewardLabel.gameObject.SetActive(hasReward);
        if (hasReward)
        {
            this.rewardLabel.text = battleReport.DefenseReward.Real.ToString(CultureInfo.InvariantCulture);
        }

        this.collectButton.gameObject.SetActive(hasReward && !battleReport.IsRewardCollected);
        this.revengeButton.gameObject.SetActive(!string.IsNullOrEmpty(battleReport.OpponentId));
    }

    private void RevengeButton_Click()
    {
        Action<RevengeButtonClickEventArgs> handler = this.RevengeButtonClick;
        if (handler != null)
        {
            handler(new RevengeButtonClickEventArgs(this.report.BattleId, this.report.OpponentId));
        }
    }

    private void ReplayButton_Click()
    {
        Action<string> handler = this.ReplayButtonClick;
        if (handler != null)
        {
            handler(this.report.BattleId);
        }
    }

    private void CollectButton_Click()
    {
        // The button goes at once, so the reward cannot be asked for twice.
        this.collectButton.gameObject.SetActive(false);

        Action<CollectDefenseRewardEventArgs> handler = this.CollectButtonClick;
        if (handler != null)
        {
            handler(new CollectDefenseRewardEventArgs(this.report.BattleId));
        }
    }
}
