/*
 * Shows the social network groups popup at most once per player. At Start it checks for connected
 * networks, a connection with available groups, and a rank above the one PlayerRankUtils.First
 * returns; after showing, it stores a per-player PlayerPrefs flag that blocks later showings.
 */
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Utils;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class SocialGroupsPopupController : Singleton<SocialGroupsPopupController>
{
    private Player player;
    private SocialConnections SocialConnections { get { return GameContext.Game.Player.SocialConnections; } }
    /// <summary>
    /// A missing key falls back to "False"; the flag is written as "True" after the popup is shown.
    /// </summary>
    private bool HasSecondRank { get { return bool.Parse(PlayerPrefs.GetString(HasSecondRankPrefsKey, bool.FalseString)); } }
    /// <summary>
    /// Keyed by player id, so player 42 uses HasSecondRank_42; this reads player, which Awake sets.
    /// </summary>
    private string HasSecondRankPrefsKey { get { return string.Format("HasSecondRank_{0}", player.Id); } }

    protected override void Awake()
    {
        base.Awake();
        player = GameContext.Game.Player;
    }

    void Start()
    {
        TryToShowPopup();
    }

    private void TryToShowPopup()
    {
        if (SocialConnections.HasConnectedSocialNetworks
            && SocialConnections.Any(HasGroupsToJoin)
            && HasAcquiredSecondRank())
                {
                    PopupManager.ShowSocialNetworkGroups(SocialConnections);
                    PlayerPrefs.SetString(HasSecondRankPrefsKey, bool.TrueString);
                }
    }

    private bool HasGroupsToJoin(SocialConnection socialConnection)
    {
        return socialConnection.AvailableGroups.Any();
    }

    private bool HasAcquiredSecondRank()
    {
        var second = PlayerRankUtils.First();
        return PlayerRankUtils.IsLessThan(second, player.Rank) && !HasSecondRank;
    }
}
