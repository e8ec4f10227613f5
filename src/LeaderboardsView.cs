using System.Collections.Generic;
using Dranera.PocketTroopers;
using UnityEngine;

/// <summary>
/// The friends' leaderboard: a row for each friend (and the player) in the order of the board,
/// and a last row that invites to connect a social network or to invite friends.
/// </summary>
public sealed class LeaderboardsView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Table the rows are laid out in.")]
    private UITable table;

    [SerializeField]
    [Tooltip("Row of a player of the board.")]
    private SocialUserLeaderboardItemView itemPrefab;

    [SerializeField]
    [Tooltip("Row that invites to connect a social network or to invite friends.")]
    private SocialNetworkLeaderboardItemView socialNetworkItemPrefab;

    private readonly List<GameObject> rows = new List<GameObject>();

    /// <summary>
    /// Shows the friends' leaderboard of the data.
    /// </summary>
    /// <param name="data">The leaderboards.</param>
    public void UpdateContent(LeaderboardsData data)
    {
        this.Clear();

        int position = 1;
        if (data != null && data.FriendsLeaderboard != null)
        {
            foreach (PlayerStats playerStats in data.FriendsLeaderboard)
            {
                var row = this.AddRow(this.itemPrefab.gameObject).GetComponent<SocialUserLeaderboardItemView>();
                row.Initialize(playerStats, position);
                position++;
            }
        }

        if (this.socialNetworkItemPrefab != null)
        {
            var invitation = this.AddRow(this.socialNetworkItemPrefab.gameObject).GetComponent<SocialNetworkLeaderboardItemView>();
            invitation.IsEven = position % 2 == 0;
            invitation.Initialize(GameContext.Game.Player.SocialConnections);
        }

        this.table.Reposition();
    }

    private GameObject AddRow(GameObject prefab)
    {
        GameObject row = NGUITools.AddChild(this.table.gameObject, prefab);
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
