using System.Collections.Generic;
using Dranera.PocketTroopers;
using UnityEngine;

/// <summary>
/// The leaderboards, each in its own table: the global, rank and local boards a row for each
/// player in the order of the board; the friends' board a row for each friend (and the player),
/// and a last row that invites to connect a social network or to invite friends.
/// </summary>
public sealed class LeaderboardsView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Table of the global leaderboard.")]
    private UITable globalTable;

    [SerializeField]
    [Tooltip("Table of the rank leaderboard.")]
    private UITable rankTable;

    [SerializeField]
    [Tooltip("Table of the local leaderboard.")]
    private UITable localTable;

    [SerializeField]
    [Tooltip("Row of a player of the global, rank and local leaderboards.")]
    private LeaderboardItemView boardItemPrefab;

    [SerializeField]
    [Tooltip("Table of the friends' leaderboard.")]
    private UITable table;

    [SerializeField]
    [Tooltip("Row of a player of the board.")]
    private SocialUserLeaderboardItemView itemPrefab;

    [SerializeField]
    [Tooltip("Row that invites to connect a social network or to invite friends.")]
    private SocialNetworkLeaderboardItemView socialNetworkItemPrefab;

    private readonly List<GameObject> rows = new List<GameObject>();

    /// <summary>
    /// Shows the leaderboards of the data.
    /// </summary>
    /// <param name="data">The leaderboards.</param>
    public void UpdateContent(LeaderboardsData data)
    {
        this.Clear();

        int position = 1;
        if (data != null)
        {
            this.ShowBoard(this.globalTable, data.GlobalLeaderboard, this.boardItemPrefab);
            this.ShowBoard(this.rankTable, data.RankLeaderboard, this.boardItemPrefab);
            this.ShowBoard(this.localTable, data.LocalLeaderboard, this.boardItemPrefab);
            position = this.ShowBoard(this.table, data.FriendsLeaderboard, this.itemPrefab);
        }

        if (this.socialNetworkItemPrefab != null)
        {
            var invitation = this.AddRow(this.table, this.socialNetworkItemPrefab.gameObject).GetComponent<SocialNetworkLeaderboardItemView>();
            invitation.IsEven = position % 2 == 0;
            invitation.Initialize(GameContext.Game.Player.SocialConnections);
        }

        this.table.Reposition();
    }

    /// <summary>
    /// Shows a row for each player of the board in the table; returns the place after the last row.
    /// </summary>
    private int ShowBoard(UITable boardTable, IEnumerable<PlayerStats> board, LeaderboardItemView prefab)
    {
        int position = 1;
        if (board != null)
        {
            foreach (PlayerStats playerStats in board)
            {
                this.AddRow(boardTable, prefab.gameObject).GetComponent<LeaderboardItemView>().Initialize(playerStats, position);
                position++;
            }
        }

        boardTable.Reposition();
        return position;
    }

    private GameObject AddRow(UITable rowTable, GameObject prefab)
    {
        GameObject row = NGUITools.AddChild(rowTable.gameObject, prefab);
        // Three-digit names keep the rows in order when the table sorts by name.
        row.name = string.Format("{0:000} {1}", this.rows.Count, prefab.name);
        this.rows.Add(row);
        return row;
    }

    private void Clear()
    {
        foreach (GameObject row in this.rows)
        {
            if (row != null)
            {
                Destroy(row);
            }
        }

        this.rows.Clear();
    }
}
