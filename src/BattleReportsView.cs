using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// The reports of the attacks on the player's base, in two lists: the reports with a defense
/// reward still to collect, and the others; the newest come first.
/// </summary>
public sealed class BattleReportsView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Table of the reports with a reward to collect.")]
    private UITable rewardsTable;

    [SerializeField]
    [Tooltip("Table of the other reports.")]
    private UITable historyTable;

    [SerializeField]
    [Tooltip("Row of a report.")]
    private BattleReportItemView itemPrefab;

    [SerializeField]
    [Tooltip("Object shown while there is no report.")]
    private GameObject noReportsLabel;

    private readonly List<BattleReportItemView> rows = new List<BattleReportItemView>();

    /// <summary>
    /// Raised when the player takes revenge on an attacker.
    /// </summary>
    public event Action<RevengeButtonClickEventArgs> RevengeButtonClick;

    /// <summary>
    /// Raised with the battle's id when the player watches a replay.
    /// </summary>
    public event Action<string> ReplayButtonClick;

    /// <summary>
    /// Raised when the player collects a defense reward.
    /// </summary>
    public event Action<CollectDefenseRewardEventArgs> CollectButtonClick;

    /// <summary>
    /// Gets a value indicating whether the reports are on the screen.
    /// </summary>
    public bool IsVisible
    {
        get { return this.gameObject.activeInHierarchy; }
    }

    /// <summary>
    /// Removes every report.
    /// </summary>
    public void ClearLists()
    {
        foreach (BattleReportItemView row in this.rows)
        {
            if (row != null)
            {
                row.RevengeButtonClick -= this.Row_RevengeButtonClick;
                row.ReplayButtonClick -= this.Row_ReplayButtonClick;
                row.CollectButtonClick -= this.Row_CollectButtonClick;
                Destroy(row.gameObject);
            }
        }

        this.rows.Clear();
        if (this.noReportsLabel != null)
        {
            this.noReportsLabel.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the reports, the newest first.
    /// </summary>
    /// <param name="reports">The reports.</param>
    public void UpdateLists(IEnumerable<BattleReport> reports)
    {
        this.ClearLists();

        var sorted = new List<BattleReport>(reports);
        sorted.Sort((report1, report2) => report2.BattleDate.CompareTo(report1.BattleDate));

        int rewardsIndex = 0;
        int historyIndex = 0;
        foreach (BattleReport report in sorted)
        {
            bool hasRewardToCollect = report.DefenseReward != null && report.DefenseReward != Money.Zero && !report.IsRewardCollected;
            UITable table = hasRewardToCollect ? this.rewardsTable : this.historyTable;
            int index = hasRewardToCollect ? rewardsIndex++ : historyIndex++;

            GameObject rowObject = NGUITools.AddChild(table.gameObject, this.itemPrefab.gameObject);
            // Three-digit names keep the rows in order when the table sorts by name.
            rowObject.name = string.Format("{0:000} {1}", index, report.BattleId);
            BattleReportItemView row = rowObject.GetComponent<BattleReportItemView>();
            row.Initialize(report, index);
            row.RevengeButtonClick += this.Row_RevengeButtonClick;
            row.ReplayButtonClick += this.Row_ReplayButtonClick;
            row.CollectButtonClick += this.Row_CollectButtonClick;
            this.rows.Add(row);
        }

        if (this.noReportsLabel != null)
        {
            this.noReportsLabel.SetActive(this.rows.Count == 0);
        }

        this.rewardsTable.Reposition();
        this.historyTable.Reposition();
    }

    private void Row_RevengeButtonClick(RevengeButtonClickEventArgs e)
    {
        Action<RevengeButtonClickEventArgs> handler = this.RevengeButtonClick;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void Row_ReplayButtonClick(string battleId)
    {
        Action<string> handler = this.ReplayButtonClick;
        if (handler != null)
        {
            handler(battleId);
        }
    }

    private void Row_CollectButtonClick(CollectDefenseRewardEventArgs e)
    {
        Action<CollectDefenseRewardEventArgs> handler = this.CollectButtonClick;
        if (handler != null)
        {
            handler(e);
        }
    }
}
