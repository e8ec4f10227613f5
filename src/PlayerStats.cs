/// <summary>
/// Holds a snapshot of another player's public data: identity, name and social identity are fixed
/// at construction, while battles won, campaign mission, country and rating can be filled in
/// afterwards.
/// </summary>
public sealed class PlayerStats
{
    public PlayerStats(string playerGameId, string name, PlayerSocialIdentity socialIdentity)
    {
        this.PlayerGameId = playerGameId;
        this.PlayerName = name;
        this.PlayerSocialIdentity = socialIdentity;
    }

    public string PlayerGameId { get; private set; }

    public string PlayerName { get; private set; }

    public PlayerSocialIdentity PlayerSocialIdentity { get; private set; }

    public int BattlesWon { get; set; }

    public string CampaignMissionId { get; set; }

    public string Country { get; set; }

    public int GameRating { get; set; }
}
